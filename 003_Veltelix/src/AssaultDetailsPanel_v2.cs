/*
 * Shows the details of one assault (rally) in a captioned panel: a header item, a scrollable list
 * of the parties taking part, and a bottom block. The assault comes either from the shared Data
 * store under "AssaultData" or, when that is missing, from the first entry of a freshly requested
 * assault list, while a wait animation runs. UpdateAssaultData builds the layout and subscribes to
 * the assault, alliance and kingdom-location events. Those handlers then keep the party list and
 * its rows current, or close the panel. Clean stops the animation and removes every subscription.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EZData;
using Data;
using UnityEngine;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;

internal class AssaultDetailsPanel_v2 : CaptionPanel
{
    private BackgroundControl _background;
    private Scroll _scroll;
    /// <summary>
    /// Set only by UpdateAssaultData. Every handler except AssaultAddHandler is subscribed after
    /// this is assigned, so they can read it without a null check.
    /// </summary>
    private AssaultData _assaultData;
    /// <summary>
    /// Non-null only while the panel waits for the requested assault list.
    /// </summary>
    private ImageWaitAnimationHelper.AnimationData _waitAnimation;
    
    /// <summary>
    /// The order here is the row order in the scroll; UpdatePartyList pairs rows with parties by
    /// index.
    /// </summary>
    private List<AssaultPartyData> _partysList = new List<AssaultPartyData>();

    public AssaultDetailsPanel_v2()
    {
    }

    public override void Clean()
    {
        if (_waitAnimation != null)
        {
            ImageWaitAnimationHelper.StopAnimation(_waitAnimation);
        }

        if (_scroll != null)
        {
            _scroll.ItemVisibleChanged -= ItemVisibleChangedHandler;
        }
        base.Clean();
        // Removing a handler that was never added does nothing, so this unsubscribes everything
        // whether or not UpdateAssaultData or the list request ever ran.
        CoreBase.Game.AssaultManager.AssaultUpdate -= AssaultUpdateHandler;
        CoreBase.Game.AssaultManager.AssaultPartyAdd -= AssaultPartyAddHandler;
        CoreBase.Game.AssaultManager.AssaultDelete -= AssaultDeleteHandler;
        CoreBase.Game.AllianceManager.AllianceChanged -= AllianceChangedHandler;
        CoreBase.Server.Kingdom.KingdomLocationsUpdateEvent -= LocationUpdateHandler;
        CoreBase.Game.AssaultManager.AssaultAdd -= AssaultAddHandler;
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        IsFlexibleHeight = IsFlexibleWidth = true;
        DontCleanPanel = true;

        PanelCaption = Language.OnslaughtMoreDetailed_Dialog.Win_Name;

        _background = AddChild<BackgroundControl>();
        AddTopBorder(_background);

        AssaultData assaultData = Data.Get<AssaultData>("AssaultData");

        if (assaultData == null)
        {
            // The fallback is taken only when the user has joined exactly one assault, because
            // AssaultAddHandler treats the first returned assault as this panel's.
            if (CoreBase.Game.User.AssaultCount == null || CoreBase.Game.User.AssaultCount.JoinCount != 1)
            {
                PanelManager.Back();
                return;
            }

            CoreBase.Game.AssaultManager.AssaultAdd += AssaultAddHandler;
            _waitAnimation = ImageWaitAnimationHelper.StartAnimation(_background.UIWidget);
            CoreBase.Game.AssaultManager.RequestAssaultList();
        }
        else
        {
            UpdateAssaultData(assaultData);
        }
    }

    protected void UpdateAssaultData(AssaultData assaultData)
    {
        _assaultData = assaultData;
        // When the creator is in a different kingdom from the user's current city, the info block
        // explaining that the user cannot take part is shown above the header.
        if (_assaultData.UserCreator.Location.KingdomId != CoreBase.Game.User.CurrentCity.KingdomId)
        {
            _background.AddChild<AssaultInfoBlock>();
            AddSpacingAfterInfoBlock(_background);
        }
        // The header item is told whether the current user is the one who created the assault.
        _background.AddChild<AssaultDetailsListTopItem>(IoCSetup.Resolve<AssaultDetailsListTopItem>(_assaultData, _assaultData.UserCreator.Id == CoreBase.Game.User.Id));
        AddMiddleSpacing(_background);
        _scroll = _background.AddChild<Scroll>();

        // Items scrolled out of view are reported through ItemVisibleChanged, which switches a
        // party row's content on or off.
        _scroll.DisableInvisibleItems = true;
        _scroll.ItemVisibleChanged += ItemVisibleChangedHandler;
        AddBottomBlock(_background);
        AddBottomBorder(_background);

        CoreBase.Game.AssaultManager.AssaultPartyAdd += AssaultPartyAddHandler;
        CoreBase.Game.AssaultManager.AssaultUpdate += AssaultUpdateHandler;
        CoreBase.Game.AssaultManager.AssaultDelete += AssaultDeleteHandler;
        CoreBase.Game.AllianceManager.AllianceChanged += AllianceChangedHandler;
        CoreBase.Server.Kingdom.KingdomLocationsUpdateEvent += LocationUpdateHandler;

        // The reply arrives through KingdomLocationsUpdateEvent and is handled by
        // LocationUpdateHandler.
        CoreBase.Game.KingdomManager.GetLocationData(_assaultData.UserDestination.Location.Point.X, _assaultData.UserDestination.Location.Point.Y);
    }
    
    protected virtual void AddSpacingAfterInfoBlock(DynamicControl layout)
    {
        layout.AddChild<VBorderSpacingControl>(new VBorderSpacingControl(7));
    }

    protected virtual void AddTopBorder(DynamicControl layout)
    {
        layout.AddChild<VBorderSpacingControl>(new VBorderSpacingControl(23));
    }

    protected virtual void AddMiddleSpacing(DynamicControl layout)
    {
        layout.AddChild<VBorderSpacingControl>(new VBorderSpacingControl(7));
    }

    protected virtual void AddBottomBlock(DynamicControl layout)
    {
        layout.AddChild<AssaultDetailsBottomBlock>(IoCSetup.Resolve<AssaultDetailsBottomBlock>(_assaultData));
    }

    /// <summary>
    /// An empty hook, so the base layout ends with the bottom block and no spacing.
    /// </summary>
    protected virtual void AddBottomBorder(DynamicControl layout)
    {
    }

    void LocationUpdateHandler(KingdomsLocationData data)
    {
        for (int i = 0; i < data.Locations.Count; i++)
        {
            LocationData loc = data.Locations[i];
            // Only the first location matching the destination point is passed on to the rows.
            if(_assaultData.UserDestination.Location.Point.X == loc.Point.X && _assaultData.UserDestination.Location.Point.Y == loc.Point.Y)
            {
                var childs = _scroll.GetChilds<AssaultPartyListItemContainer>();
                foreach (var child in childs)
                {
                    child.UpdateDestination(loc);
                }
                break;
            }
        }
    }

    void AllianceChangedHandler(UpdateTypes v)
    {
        if (v == UpdateTypes.Remove)
        {
            PanelManager.Close(this);
        }
    }

    void AssaultDeleteHandler(string v)
    {
        if (_assaultData.Id == v)
        {
            PanelManager.Close(this);
        }
    }

    void AssaultUpdateHandler(AssaultData v)
    {
        if (v.Id != _assaultData.Id)
            return;
        // The parties of the update's removed users have left the rally.
        if (v.RemoveUsersId != null)
            _partysList.RemoveAll(party => v.RemoveUsersId.Contains(party.Id));
        UpdateDetails();
        CoreBase.Server.Assault.AssaultOpen(_assaultData.Id);
    }

    void AssaultPartyAddHandler(List<AssaultPartyData> list)
    {
        // Computed before the list changes. It is true when no party data has arrived yet, and
        // then the panel also runs Update below.
        bool update = _partysList.Count == 0;
        // Only the first entry's assault id is checked. An empty list falls through to the else
        // branch and clears the parties.
        if (list.Count > 0 && list[0].AssauiltId != _assaultData.Id)
            return;
        if (list.Count == 1)
        {
            // A single party is accepted only for a Golden assault, or as the very first party
            // data.
            if (_assaultData.Status != AssaultStatus.Golden && !update)
                return;
            if(list[0].MarchDirection == MarchDirection.Forward)
            {
                _partysList.Add(list[0]);
            }
            if (list[0].MarchDirection == MarchDirection.Backward)
            {
                // A backward-marching party replaces the whole list with just itself.
                _partysList = list;
            }
        }
        else
        {
            // Rows of the current user come first, then newest CreateTimeUnx first. Example: me at
            // time 5, others at 9 and 3 give the order me, 9, 3.
            list.Sort((a, b) =>
                {
                    if (a.User.Id != b.User.Id && a.User.Id == CoreBase.Game.User.Id)
                        return -1;
                    if (a.User.Id != b.User.Id && b.User.Id == CoreBase.Game.User.Id)
                        return 1;
                    return b.CreateTimeUnx.CompareTo(a.CreateTimeUnx);
                });
            _partysList = list;
        }
        // Also published to the Data store as "partyList", so other code can read the same list.
        Data.Set("partyList", _partysList);
        if(update)
        {
            Update();
        }
        
        // The rows are rebuilt one frame later rather than straight away.
        Helper.Wait1Frame(() =>
        {
            UpdateDetails();
        }, null);
    }
    
    private void UpdateDetails()
    {
        // The scroll position is saved and restored around the rebuild, with updates locked, so
        // the view does not jump while rows change.
        _scroll.SavePosition();
        LockUpdate(true);
        
        List<AssaultPartyListItemContainer> items = _scroll.GetChilds<AssaultPartyListItemContainer>();
        
        if(items.Count == 0)
        {
            AddPartysList();
        }
        else
        {
            UpdatePartyList();
        }
        
        LockUpdate(false);
        _scroll.RestorePosition();
        _scroll.ErasePosition();
    }

    void AddPartysList()
    {
        AssaultPartyListItemContainer partyItem;
        for (int i = 0; i < _partysList.Count; i++)
        {
            partyItem = IoCSetup.Resolve<AssaultPartyListItemContainer>(_partysList[i], _assaultData, i, AssaultPartyListItem.PartyItemState.Filled);
            partyItem.Clicked += AssaultPartyClickHandler;
            _scroll.AddChild<AssaultPartyListItemContainer>(partyItem);
        }
    }

    private void UpdatePartyList()
    {
        List<AssaultPartyListItemContainer> items = _scroll.GetChilds<AssaultPartyListItemContainer>();
        
        // Rows are reused by index. Example: 5 rows and 3 parties update rows 0 to 2 and clean
        // rows 3 and 4; 2 rows and 4 parties update both and add 2.
        for (int i = 0; i < items.Count; i++)
        {
            if (i < _partysList.Count)
            {
                items[i].UpdateItem(_partysList[i], _assaultData, AssaultPartyListItem.PartyItemState.Filled);
            }
            else
            {
                items[i].Clicked -= AssaultPartyClickHandler;
                items[i].Clean();
            }
        }
        
        AssaultPartyListItemContainer newItem;
        for (int i = items.Count; i < _partysList.Count; i++)
        {
            newItem = IoCSetup.Resolve<AssaultPartyListItemContainer>(_partysList[i], _assaultData, i, AssaultPartyListItem.PartyItemState.Filled);
            newItem.Clicked += AssaultPartyClickHandler;
            _scroll.AddChild<AssaultPartyListItemContainer>(newItem);
        }
    }
    
    void AssaultPartyClickHandler(int index, AssaultPartyData v)
    {
        _scroll.Update();
        // This is the bottom edge of the visible area, measured from the top of the content.
        int currentPos = _scroll.UIListBox.height + _scroll.ScrollAbsolutePosition;
        int pos = 0;
        
        var childs = _scroll.GetChilds<AssaultPartyListItemContainer>(); 
        
        if (childs.Count <= index)
            return;

        // A row taller than the viewport is aligned by its top edge, so only the rows above it are
        // summed. Otherwise the row itself is included, giving its bottom edge.
        int itemsCount = childs[index].PreferableSize.Y > _scroll.UIListBox.height ? index : index + 1;
        for (int i = 0; i < itemsCount; i++)
        {
            pos = pos + childs[i].PreferableSize.Y;
        }
        
        if(childs[index].PreferableSize.Y > _scroll.UIListBox.height)
        {
            _scroll.ScrollToPosition(pos);
        }
        else if (pos > currentPos)
        {
            // Scrolls just enough to bring the row's bottom into view. Example: rows of 100,
            // viewport 250, offset 0, click row 2: pos 300, currentPos 250, so it scrolls to 50.
            _scroll.ScrollToPosition(_scroll.ScrollAbsolutePosition + pos - currentPos);
        }
    }

    private void AssaultAddHandler(List<AssaultData> list)
    {
        if (_waitAnimation != null)
        {
            ImageWaitAnimationHelper.StopAnimation(_waitAnimation);
        }
        
        _waitAnimation = null;
        // The handler is used once, for the single list requested in CreateControls.
        CoreBase.Game.AssaultManager.AssaultAdd -= AssaultAddHandler;
        if (list.Count == 0)
        {
            PanelManager.Back();
            return;
        }
        UpdateAssaultData(list[0]);
    }
    
    private void ItemVisibleChangedHandler(DynamicControl control, bool visible)
    {
        var item = control as AssaultPartyListItemContainer;
        if (item == null)
            return;
        item.SetContentVisible(visible);
    }

    /// <summary>
    /// Orders parties by MarchStartUnxTime descending, then CreateTimeUnx descending. Example:
    /// march starts 10 and 20 give a positive result, so the one that started at 20 comes first.
    /// </summary>
    private static Comparison<AssaultPartyData> adv = (a, b) => (b.MarchStartUnxTime - a.MarchStartUnxTime != 0) ? b.MarchStartUnxTime - a.MarchStartUnxTime : b.CreateTimeUnx - a.CreateTimeUnx;
}

/// <summary>
/// A control loaded from "Assault/AssaultInfoBlock" whose Text is bound through an EZData property.
/// The constructor presets it to the message saying the user cannot take part in an onslaught in
/// another kingdom.
/// </summary>
public class AssaultInfoBlock : DynamicControl
{
    private readonly EZData.Property<string> _privateTextProperty = new EZData.Property<string>();
    public AssaultInfoBlock() : base("Assault/AssaultInfoBlock")
    {
        Text = Language.KingdomsWar.YouCannotTakePartOnslaughtThatIsTakingPlaceInAnotherKingdom;
    }
    public Property<string> TextProperty
    {
        get
        {
            return this._privateTextProperty;
        }
    }

    public string Text
    {
        get
        {
            return this.TextProperty.GetValue();
        }
        set
        {
            this.TextProperty.SetValue(value);
        }
    }
}
