/*
 * Builds a world-map button block for the player's own location, with a main button that closes
 * every panel and switches the GUI to the city, plus an optional dignity (title) button.
 * CreateControls subscribes to the wonder-state reply and to location updates, then requests the
 * wonder state for the location's Z coordinate. Each handler stores what it received and calls
 * Update, which lays the block out again in UpdateControls. UpdateControls decides whether dignity
 * mechanics apply, moves the main button aside for the dignity button, and sets whether that
 * button can be pressed. Clean removes both subscriptions.
 */
using System;
using Data;
using EZData;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

public class EnterCityButtonBlock : OneButtonBlock
{
    /// <summary>
    /// Null until the server answers, so every check that needs it fails until then.
    /// </summary>
    private WonderStateData _wonderState;
    private DignityId _dignityId;
    private readonly Property<bool> _privateCenterButtonVisibleProperty = new Property<bool>();
    private readonly Property<Vector3> _privateCenterBtnPositionProperty = new Property<Vector3>();
    private readonly Property<bool> _privateDignityVisibleProperty = new Property<bool>();
    private readonly Property<bool> _privateDignityButtonEnabledProperty = new Property<bool>();
    private readonly Property<string> _privateDignityTextProperty = new Property<string>();

    public EnterCityButtonBlock() : base("World/TwoButtonBlock")
    {
    }

    public Property<bool> CenterButtonVisibleProperty
    {
        get { return _privateCenterButtonVisibleProperty; }
    }

    public bool CenterButtonVisible
    {
        get { return CenterButtonVisibleProperty.GetValue(); }
        set { CenterButtonVisibleProperty.SetValue(value); }
    }

    public Property<Vector3> CenterBtnPositionProperty
    {
        get { return _privateCenterBtnPositionProperty; }
    }

    public Vector3 CenterBtnPosition
    {
        get { return CenterBtnPositionProperty.GetValue(); }
        set { CenterBtnPositionProperty.SetValue(value); }
    }

    public Property<bool> DignityVisibleProperty
    {
        get { return _privateDignityVisibleProperty; }
    }

    public bool DignityVisible
    {
        get { return DignityVisibleProperty.GetValue(); }
        set { DignityVisibleProperty.SetValue(value); }
    }

    public Property<bool> DignityButtonEnabledProperty
    {
        get { return _privateDignityButtonEnabledProperty; }
    }

    public bool DignityButtonEnabled
    {
        get { return DignityButtonEnabledProperty.GetValue(); }
        set { DignityButtonEnabledProperty.SetValue(value); }
    }

    public Property<string> DignityTextProperty
    {
        get { return _privateDignityTextProperty; }
    }

    public string DignityText
    {
        get { return DignityTextProperty.GetValue(); }
        set { DignityTextProperty.SetValue(value); }
    }

    public void DignityClick()
    {
        PanelManager.ShowDignitySelectPanel(Data.WorldLocation);
    }

    public override void ButtonClick()
    {
        PanelManager.CloseAll();
        CoreBase.GuiManager.ChangeLocation(GUILocationType.City, null);
    }

    /// <summary>
    /// Virtual so subclasses can move the buttons. The default is (-139, -38) beside the dignity
    /// button, or (0, -38) when the main button stands alone.
    /// </summary>
    protected virtual Vector3 BtnPositionLeft
    {
        get { return new Vector3(-139, -38); }
    }

    protected virtual Vector3 BtnPositionCenter
    {
        get { return new Vector3(0, -38); }
    }

    protected override void UpdateControls()
    {
        // Re-read from the location's own data each time controls update, before the base class
        // lays out the block.
        _dignityId = Data.WorldLocation.Data.DignityId;

        base.UpdateControls();

        var location = Data.WorldLocation;
        // The whole block is hidden for a location that is not the player's; the label is set only
        // when it is shown.
        Visible = location.IsMyLocation;
        if (Visible)
        {
            Text = Language.Common.Review;
        }

        DignityVisible = HasDignityMechanics;

        // For example, on the player's throne with the wonder state loaded, the main button moves
        // to (-139, -38) so the dignity button fits beside it.
        CenterBtnPosition = HasDignityMechanics ? BtnPositionLeft : BtnPositionCenter;

        // Enabled only once the wonder state has arrived, no alliance war is declared or running
        // for it, and no dignity is assigned yet.
        DignityButtonEnabled = _wonderState != null && _wonderState.State != WonderLocationState.AllianceWar &&
                               _wonderState.State != WonderLocationState.AllianceWarDeclared &&
                               _dignityId == DignityId.None;
    }

    private void GetWonderData()
    {
        // Subscribing before the request means the reply is caught even if it is raised at once.
        CoreBase.Server.Alliance.UpdateWonderState += WonderStateRecieveHandler;
        CoreBase.Server.Alliance.RequestWonderState(Data.WorldLocation.Point.Z);
    }

    private void WonderStateRecieveHandler(WonderStateData state)
    {
        // One-shot handler: it removes itself, so later wonder-state broadcasts no longer touch
        // this block.
        CoreBase.Server.Alliance.UpdateWonderState -= WonderStateRecieveHandler;
        _wonderState = state;
        Update();
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        CenterButtonVisible = true;

        DignityText = Language.Common.Title;
        GetWonderData();
        CoreBase.Game.KingdomManager.LocationReceived += LocationReceivedHandler;
    }

    private void LocationReceivedHandler(LocationData v)
    {
        // The block may have no data bound when a location update arrives; such updates are
        // dropped.
        if (Data == null)
        {
            return;
        }
        // Updates for another user's location are ignored, while updates that carry no user pass
        // through.
        if (v.User != null && Data.WorldLocation.Data.User.Id != v.User.Id)
        {
            return;
        }
        _dignityId = v.DignityId;
        Update();
    }

    public override void Clean()
    {
        base.Clean();
        CoreBase.Game.KingdomManager.LocationReceived -= LocationReceivedHandler;
        // The wonder handler is removed here too, in case the reply never arrived before cleanup.
        CoreBase.Server.Alliance.UpdateWonderState -= WonderStateRecieveHandler;
    }

    /// <summary>
    /// True only for a throne the player owns in their own kingdom with no city phantom, while the
    /// player is in the alliance that holds the loaded wonder state and is its leader or rank 4.
    /// </summary>
    protected bool HasDignityMechanics
    {
        get
        {
            return Data.WorldLocation.Data.Type == LocationType.Throne &&
                   Data.WorldLocation.IsMyLocation && Data.WorldLocation.IsMyKingdom &&
                   Data.WorldLocation.Data.User.CityPhantom == null
                   && CoreBase.Game.User.Alliance != null && _wonderState != null &&
                   CoreBase.Game.User.Alliance.Id == _wonderState.AllianceId && CoreBase.Game.User.IsAllianceLeaderOrRang4;
        }
    }
}
