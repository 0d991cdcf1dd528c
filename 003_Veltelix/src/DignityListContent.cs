/*
 * Shows a scrollable list of dignities in one of two modes: every dignity together with its server
 * entry, or only the dignities still free to assign to a selected user. The constructor subscribes
 * to the server event for the chosen mode, and Clean unsubscribes from that same event, so both
 * read the same _fullList value. CreateControls builds the info header and the scroll, then sends
 * the matching request. The reply arrives in DignityAddHandler, which rebuilds the rows. In the
 * unused mode, picking a row opens a confirmation alert, and confirming it sends the assignment to
 * the server.
 */
using Data;
using DictionaryInfo;
using EZData;
using Braredex.Vikings.Server.API.Dictionary;
using System;
using System.Collections.Generic;
using System.Linq;


public class DignityListContent : DynamicControl
{
    /// <summary>
    /// Null while the empty-state block is shown in the unused mode; DignityAddHandler adds a new
    /// scroll when entries come back.
    /// </summary>
    private Scroll _scroll;
    private NoBlock _noBlock;
    /// <summary>
    /// Fixed in the constructor; it picks the subscribed event, the header text, the request that
    /// is sent and how rows are built.
    /// </summary>
    private readonly bool _fullList;
    private WonderDignityTabInfo _infoControl;

    public DignityListContent(bool fullList = true) : base()
    {
        IsFlexibleHeight = true;
        this._fullList = fullList;

        if(_fullList)
            CoreBase.Server.Alliance.AddAllDignities += DignityAddHandler;
        else
            CoreBase.Server.Alliance.AddUnusedDignities += DignityAddHandler;
    }

    public override void Clean()
    {
        if (_fullList)
            CoreBase.Server.Alliance.AddAllDignities -= DignityAddHandler;
        else
            CoreBase.Server.Alliance.AddUnusedDignities -= DignityAddHandler;
        base.Clean();
    }

    protected virtual void AddTopSpacing()
    {
        this.AddChild(new VBorderSpacingControl(5));
    }
    
    protected virtual void AddBottomSpacing()
    {
        this.AddChild(new VBorderSpacingControl(8));
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        _infoControl = IoCSetup.Resolve<WonderDignityTabInfo>();
        _infoControl.Info = _fullList ? Language.PlaceOfPower_Title_Dialog.HereAreListedAllTitlesThatKingCanAppointAndJarlsWhichTheyAreAssigned : Language.PlaceOfPower_Title_Dialog.ItIistsAllAvailableTitlesThatYouCanAssignToSelectedJarl;
        this.AddChild(_infoControl);

        AddTopSpacing();
        this.AddChild(_scroll = new Scroll());
        AddBottomSpacing();

        // The full list is requested for the kingdom given by the Z coordinate of the current
        // world location's point.
        if (_fullList)
            CoreBase.Server.Alliance.RequestAllDignities(Data.WorldLocation.Point.Z);
        else
            CoreBase.Server.Alliance.RequestUnusedDignities();
    }

    private void DignityAddHandler(DignityInfoEventData dignityInfo)
    {
        // Rows from an earlier reply are cleared first, so repeated replies do not stack rows.
        if (_scroll != null)
            _scroll.CleanChilds();

        if (_fullList)
        {
            // Each dictionary dignity gets a row paired with its server entry; Single throws if
            // the reply has no entry, or more than one, for any dignity.
            foreach (var dignity in CoreBase.Game.Dictionary.Dignities)
                _scroll.AddChild(IoCSetup.Resolve<DignityListItem>(dignity.Value,
                    dignityInfo.List.Single(dig => dig.DignityId == dignity.Value.Id), _fullList));
        }
        else
        {
            // An empty reply means nothing is left to assign, so the scroll is removed, the header
            // is hidden and a single NoBlock message is shown, created at most once.
            if (dignityInfo.List.Count == 0)
            {
                if (_scroll != null)
                {
                    _scroll.Clean();
                    RemoveChild(_scroll);
                    _scroll = null;
                }

                _infoControl.Visible = false;
                if (_noBlock == null)
                {
                    this.AddChild(_noBlock = new NoBlock(
                        Language.PlaceOfPower_Title_Dialog.YouHaveAlreadyAssignedAllAvailableTitles));
                }

                _noBlock.IsFlexibleHeight = true;
            }
            else
            {
                // Entries exist again, so any empty-state block is dropped, the header is shown,
                // and a scroll is added back if an earlier empty reply removed it.
                if (_noBlock != null)
                {
                    RemoveChild(_noBlock);
                    _noBlock = null;
                }

                _infoControl.Visible = true;
                if (_scroll == null)
                {
                    this.AddChild(_scroll = new Scroll());
                }
            }

            // Rows follow dictionary order and include only dignities found in the reply; for an
            // empty reply nothing matches, so the null scroll is never touched.
            foreach (var dignity in CoreBase.Game.Dictionary.Dignities)
            {
                if (dignityInfo.List.Count(dig => dig.DignityId == dignity.Value.Id) > 0)
                {
                    // No server entry is passed in this mode; these rows are selectable instead.
                    var item = IoCSetup.Resolve<DignityListItem>(dignity.Value, null, _fullList);
                    item.OnSelect += ItemSelectHandler;
                    _scroll.AddChild(item);
                }
            }
        }

        Update();
    }

    private void ItemSelectHandler(DignityId dignityId)
    {
        UserData user = Data.Get<UserData>("selectedUser");
        // If the current world location already carries a dignity, the panel just goes back
        // instead of offering another.
        if (Data.WorldLocation != null && Data.WorldLocation.Data.DignityId != DignityId.NoDignity)
        {
            PanelManager.Back();
            return;
        }

        // Confirming sends the assignment, plays one sound and goes back twice; cancelling goes
        // back once.
        PanelManager.OpenDignityAlert(user, dignityId, () =>
        {
            CoreBase.Server.Alliance.SetDignity(user.Id, dignityId);
            Dignity dignity;
            if (CoreBase.Game.Dictionary.Dignities.TryGetValue(dignityId, out dignity))
            {
                // The loop returns on its first pass, so only the first boost decides between the
                // negative and positive sound; a dignity with no boosts plays nothing and leaves
                // the panels open.
                foreach (KeyValuePair<BoostType, VipLevelBoostData> keyValuePair in dignity.Boosts)
                {
                    SoundManager.Instance.PlaySoundByName(
                        DataHelper.IsDignityNegative(keyValuePair.Key)
                            ? "negative_repute"
                            : "positive_repute");

                    PanelManager.Back();
                    PanelManager.Back();
                    return;
                }
            }
        }, PanelManager.Back);
    }
}
