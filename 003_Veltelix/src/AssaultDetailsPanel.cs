/*
 * Builds the assault details panel: an optional info block, the top item with start controls, and
 * a scroll with one row per march slot plus, when allowed, one extra row. CreateControls takes the
 * assault from the panel's "AssaultData" entry. If there is none and the user has joined exactly
 * one assault, it shows a wait animation, requests the assault list and continues in
 * AssaultAddHandler. UpdateAssaultData lays out the controls, subscribes to assault, alliance and
 * kingdom events, opens the assault on the server and asks for the destination's location data.
 * Party lists build the rows the first time and update them in place afterwards. Deletion of this
 * assault or an alliance removal closes the panel, and Clean stops the animation and unsubscribes
 * every handler.
 */
using System;
using System.Collections.Generic;

using Braredex.Vikings.Server.API.Dictionary;

using UnityEngine;

internal class AssaultDetailsPanel : CaptionPanel
{
    #region VAR
    private BackgroundControl _background;

    private Scroll _scroll;

    /// <summary>
    /// Stays null until the first party list for this assault arrives; AssaultUpdateHandler checks
    /// it before refreshing.
    /// </summary>
    private List<AssaultPartyData> _partysList;

    private AssaultData _assaultData;

    /// <summary>
    /// Holds the spinner only while the panel waits for the assault list; otherwise null.
    /// </summary>
    private ImageWaitAnimationHelper.AnimationData _waitAnimation;
    #endregion

    #region INIT

    public AssaultDetailsPanel()
    {
    }

    public override void Clean()
    {
        if (_waitAnimation != null)
        {
            ImageWaitAnimationHelper.StopAnimation(_waitAnimation);
        }

        base.Clean();

        // Removes every handler that CreateControls, UpdateAssaultData or the wait path may have
        // added.
        CoreBase.Game.AssaultManager.AssaultUpdate -= AssaultUpdateHandler;
        CoreBase.Game.AssaultManager.AssaultPartyAdd -= AssaultPartyAddHandler;
        CoreBase.Game.AssaultManager.AssaultDelete -= AssaultDeleteHandler;
        CoreBase.Game.AllianceManager.AllianceChanged -= AllianceChangedHandler;
        CoreBase.Server.Kingdom.KingdomLocationsUpdateEvent -= LocationUpdateHandler;
        CoreBase.Game.AssaultManager.AssaultAdd -= AssaultAddHandler;
    }

    #endregion INIT

    #region OVERRIDED METHODS
    protected override void CreateControls()
    {
        base.CreateControls();

        IsFlexibleHeight = IsFlexibleWidth = true;

        DontCleanPanel = true;

        PanelCaption = Language.OnslaughtMoreDetailed_Dialog.Win_Name;

        _background = AddChild<BackgroundControl>();
        AddTopBorder(_background);

        var assaultData = Data.Get<AssaultData>("AssaultData");
        if (assaultData == null)
        {
            // Without passed data the panel can only pick the assault itself when the user has
            // joined exactly one. A null AssaultCount or any other JoinCount goes back.
            if (CoreBase.Game.User.AssaultCount == null || CoreBase.Game.User.AssaultCount.JoinCount != 1)
            {
                PanelManager.Back();
                return;
            }

            // Subscribing before the request makes sure the list reply reaches AssaultAddHandler.
            CoreBase.Game.AssaultManager.AssaultAdd += AssaultAddHandler;
            _waitAnimation = ImageWaitAnimationHelper.StartAnimation(_background.UIWidget, Vector2.zero);
            CoreBase.Game.AssaultManager.RequestAssaultList();
        }
        else
        {
            UpdateAssaultData(assaultData);
        }
    }
    #endregion OVERRIDED METHODS	

    protected void UpdateAssaultData(AssaultData assaultData)
    {
        _assaultData = assaultData;

        // The info block is added only when the creator's kingdom differs from the current city's
        // kingdom.
        if (_assaultData.UserCreator.Location.KingdomId != CoreBase.Game.User.CurrentCity.KingdomId)
        {
            _background.AddChild<AssaultInfoBlock>();
            AddSpacingAfterInfoBlock(_background);
        }

        // The second argument is showButtons, true only for the assault's creator.
        _background.AddChild<AssaultDetailsListTopItem>(IoCSetup.Resolve<AssaultDetailsListTopItem>(_assaultData, _assaultData.UserCreator.Id == CoreBase.Game.User.Id));

        AddMiddleSpacing(_background);

        _scroll = _background.AddChild<Scroll>();

        AddBottomBorder(_background);

        // Subscribing after _scroll exists matters, because the party and location handlers work
        // on its rows.
        CoreBase.Game.AssaultManager.AssaultPartyAdd += AssaultPartyAddHandler;
        CoreBase.Game.AssaultManager.AssaultUpdate += AssaultUpdateHandler;
        CoreBase.Game.AssaultManager.AssaultDelete += AssaultDeleteHandler;
        CoreBase.Game.AllianceManager.AllianceChanged += AllianceChangedHandler;
        CoreBase.Server.Kingdom.KingdomLocationsUpdateEvent += LocationUpdateHandler;

        // Tells the server this assault is being viewed. Party lists and updates then arrive
        // through the events subscribed above.
        CoreBase.Server.Assault.AssaultOpen(_assaultData.Id);

        // The reply comes back through LocationUpdateHandler, which matches it by X and Y.
        CoreBase.Game.KingdomManager.GetLocationData(
            _assaultData.UserDestination.Location.Point.X,
            _assaultData.UserDestination.Location.Point.Y);
    }

    protected virtual void AddSpacingAfterInfoBlock(DynamicControl layout)
    {
        layout.AddChild<VBorderSpacingControl>(new VBorderSpacingControl(7));
    }

    protected virtual void AddTopBorder(DynamicControl layout)
    {
        layout.AddChild<VBorderSpacingControl>(new VBorderSpacingControl(15));
    }

    protected virtual void AddMiddleSpacing(DynamicControl layout)
    {
        layout.AddChild<VBorderSpacingControl>(new VBorderSpacingControl(7));
    }

    protected virtual void AddBottomBorder(DynamicControl layout)
    {
        layout.AddChild<VBorderSpacingControl>(new VBorderSpacingControl(16));
    }

    #region METHODS	

    private void LocationUpdateHandler(Data.KingdomsLocationData data)
    {
        // Looks for the destination's point in the update. The first match is handed to every
        // party row and ends the search; updates without it are ignored.
        for (int i = 0; i < data.Locations.Count; i++)
        {
            var locationData = data.Locations[i];
            if (_assaultData.UserDestination.Location.Point.X == locationData.Point.X && _assaultData.UserDestination.Location.Point.Y == locationData.Point.Y)
            {
                var items = _scroll.GetChilds<AssaultPartyListItem>();
                for (int j = 0; j < items.Count; j++)
                {
                    items[j].userDestinationLocation = locationData;
                }

                return;
            }
        }
    }

    private void AllianceChangedHandler(UpdateTypes v)
    {
        if (v == UpdateTypes.Remove)
        {
            PanelManager.Close(this);
        }
    }

    private void AssaultDeleteHandler(string v)
    {
        if (_assaultData.Id == v)
        {
            PanelManager.Close(this);
        }
    }

    private void AssaultUpdateHandler(AssaultData v)
    {
        if (v.Id != _assaultData.Id)
        {
            return;
        }

        // Before any party list has arrived there are no rows to refresh.
        if (_partysList != null)
        {
            UpdateDetails();
        }

        // The assault is opened again after every update of this assault.
        CoreBase.Server.Assault.AssaultOpen(_assaultData.Id);
    }

    private void AssaultPartyAddHandler(List<AssaultPartyData> v)
    {
        // Lists are matched by their first entry's assault id. An empty list is taken as this
        // assault's, and every slot is then shown as free.
        if (v.Count > 0 && v[0].AssauiltId != _assaultData.Id)
        {
            return;
        }

        _partysList = v;

        // Stores the list in the panel data under "partyList".
        Data.Set("partyList", _partysList);

        UpdateDetails();
    }

    private void UpdateDetails()
    {
        // The scroll position is saved and layout updates are locked while rows change. The
        // position is restored and erased afterwards, so the view does not jump.
        _scroll.SavePosition(string.Empty);
        LockUpdate(true);

        var childs = this._scroll.GetChilds<AssaultPartyListItem>();

        // No rows yet means this is the first list, so the rows are built; after that they are
        // updated in place.
        if (childs.Count == 0)
        {
            AddPartysList();
        }
        else
        {
            UpdatePartyList();
        }

        LockUpdate(false);
        _scroll.RestorePosition(string.Empty);
        _scroll.ErasePosition(string.Empty);
    }

    protected virtual void AddScrollSpacing(DynamicControl layout)
    {
        layout.AddChild<VBorderSpacingControl>(new VBorderSpacingControl(7));
    }

    private void AddPartysList()
    {
        AssaultPartyListItem item;
        // One row is added per march slot, each followed by spacing. With MaxMarches 3 and two
        // parties, slots 0 and 1 are Filled and clickable, and slot 2 is Free with the flag from
        // CanAddUserToAssault.
        for (int i = 0; i < _assaultData.MaxMarches; i++)
        {
            if (i < _partysList.Count)
            {
                item = IoCSetup.Resolve<AssaultPartyListItem>(_partysList[i], _assaultData, i, AssaultPartyListItem.PartyItemState.Filled);
                item.Clicked += AssaultPartyClickHandler;
            }
            else
            {
                item = IoCSetup.Resolve<AssaultPartyListItem>(null, _assaultData, i, AssaultPartyListItem.PartyItemState.Free, DataHelper.CanAddUserToAssault(_partysList));
            }

            _scroll.AddChild(item);

            AddScrollSpacing(_scroll);
        }

        // While MaxMarches is below the common MaxMarches constant, one more row is added with
        // index MaxMarches and no state argument.
        if (_assaultData.MaxMarches < CoreBase.Game.Dictionary.Commons[CommonConstants.MaxMarches].Value)
        {
            item = IoCSetup.Resolve<AssaultPartyListItem>(null, _assaultData, _assaultData.MaxMarches);
            _scroll.AddChild(item);
        }
    }

    private void UpdatePartyList()
    {
        // Rows are taken in slot order, matching the order AddPartysList added them.
        var items = this._scroll.GetChilds<AssaultPartyListItem>();

        for (int i = 0; i < _assaultData.MaxMarches; i++)
        {
            if (i < _partysList.Count)
            {
                // The click handler follows the Filled state: a row that turns Filled is
                // subscribed, and one that turns Free is unsubscribed, so a row never has the
                // handler twice.
                if (items[i].ItemState == AssaultPartyListItem.PartyItemState.Free)
                {
                    items[i].Clicked += AssaultPartyClickHandler;
                }

                items[i].UpdateItem(_partysList[i], _assaultData, AssaultPartyListItem.PartyItemState.Filled);
            }
            else
            {
                if (items[i].ItemState == AssaultPartyListItem.PartyItemState.Filled)
                {
                    items[i].Clicked -= AssaultPartyClickHandler;
                }

                items[i].UpdateItem(null, _assaultData, AssaultPartyListItem.PartyItemState.Free, DataHelper.CanAddUserToAssault(_partysList));
            }
        }

        // When the last row is not Blocked, another extra row is appended. It takes the
        // destination location the previous last row already had, since no location update may
        // come for it.
        if (_assaultData.MaxMarches < CoreBase.Game.Dictionary.Commons[CommonConstants.MaxMarches].Value && items[items.Count - 1].ItemState != AssaultPartyListItem.PartyItemState.Blocked)
        {
            var item = IoCSetup.Resolve<AssaultPartyListItem>(null, _assaultData, _assaultData.MaxMarches);
            _scroll.AddChild(item);
            item.userDestinationLocation = items[items.Count - 1].userDestinationLocation;
        }
    }

    private void AssaultPartyClickHandler(AssaultPartyData v)
    {
        // Re-lays out the scroll after a party row is clicked.
        _scroll.Update();
    }

    private void AssaultAddHandler(List<AssaultData> list)
    {
        if (_waitAnimation != null)
        {
            ImageWaitAnimationHelper.StopAnimation(_waitAnimation);
        }

        // Cleared so Clean does not stop the finished animation a second time.
        _waitAnimation = null;

        // The list is needed only once, so the handler removes itself.
        CoreBase.Game.AssaultManager.AssaultAdd -= AssaultAddHandler;
        if (list.Count == 0)
        {
            PanelManager.Back();
            return;
        }

        // Only the first assault in the list is shown, the one the user joined.
        UpdateAssaultData(list[0]);
    }

    #endregion METHODS	
}
