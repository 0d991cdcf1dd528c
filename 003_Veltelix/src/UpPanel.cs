/*
 * Drives the top bar of the outdoor map. It publishes EZData properties that bound widgets read,
 * and keeps them current by reacting to game, view and panel events. Init subscribes the handlers
 * and starts a loop that refreshes the VIP timer every second. View and panel changes go through
 * UpdateState, which sets State to one of four constants. Fullscreen is tracked by two flags: the
 * current mode, and whether the player asked for it, so it can come back once the last panel
 * closes. In the world view, position changes drive a distance label and an arrow pointing away
 * from the player's city, faded in and out by coroutines run on PanelManager, while derived
 * classes supply the alliance-city button positions and the home-visibility test.
 */
using Data;
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public abstract class UpPanel : OutdoorMapControl
{
    /// <summary>
    /// Values UpdateState writes into State; bound widgets compare State against these integers to
    /// pick a layout.
    /// </summary>
    public const int CITY_STATE = 0;
    public const int WORLD_STATE = 1;
    public const int KINGDOMS_STATE = 2;
    public const int ALLIANCE_CITY_STATE = 3;

    public bool FullscreenBtnClicked => _fullscreenBtnClicked;
    /// <summary>
    /// Whether fullscreen is on right now. View changes, game stop and PanelWillChangeHandler clear
    /// it, and TurnFullscreenOnOff sets it.
    /// </summary>
    private bool _isFullScreen;
    /// <summary>
    /// Stays false until the VIP manager reports a change, so the per-second loop writes no VIP
    /// values before real data exists. GameStoppedHandler clears it again.
    /// </summary>
    private bool _initVip;
    /// <summary>
    /// Records that the player asked for fullscreen. It survives panels opening so that
    /// PanelClosedHandler can turn fullscreen back on when the panel count returns to zero.
    /// </summary>
    private bool _fullscreenBtnClicked;
    /// <summary>
    /// Each fade coroutine's enumerator is kept so that PanelManager.StopCoroutine can stop that
    /// exact instance. A null handle means nothing is running or the handle was cleared, which the
    /// start guards in UpdateVisible rely on.
    /// </summary>
    protected IEnumerator _hideDistanceCoroutine;
    private IEnumerator _quickhideDistanceCoroutine;
    private IEnumerator _showDistanceCoroutine;
    /// <summary>
    /// Path of the rate icon loaded last time. InitAllianceCityRateBlock compares against it so the
    /// texture is reloaded only when the dictionary path changes.
    /// </summary>
    private string _lastAllianceCityRatePath;
	
	
#region data properties
    /// <summary>
    /// Each private property is the storage behind a public ...Property accessor, used for binding,
    /// and a plain value property whose setter calls SetValue, so assigning the plain property
    /// updates the bound UI.
    /// </summary>
    private readonly EZData.Property<string> _privateRatingTextProperty = new EZData.Property<string>();
    private readonly EZData.Property<int> _privateStateProperty = new EZData.Property<int>();
    private readonly EZData.Property<bool> _privateKingdomsViewResPanelEnableProperty = new EZData.Property<bool>();
    private readonly EZData.Property<bool> _privateDistanceVisibleProperty = new EZData.Property<bool>();
    private readonly EZData.Property<string> _privateDistanceLabelProperty = new EZData.Property<string>();
    private readonly EZData.Property<GameObject> _privateDistanceGameObjectProperty = new EZData.Property<GameObject>();

    /// <summary>
    /// These contexts hold the nested Hero and Counselor data contexts. Init replaces both with
    /// fresh instances, and the Hero and Counselor properties read and write through them.
    /// </summary>
    public readonly EZData.VariableContext<HeroUpPanelContext> HeroEzVariableContext = new EZData.VariableContext<HeroUpPanelContext>(null);
    public readonly EZData.VariableContext<CounselorUpPanelContext> CounselorEzVariableContext = new EZData.VariableContext<CounselorUpPanelContext>(null);

    private readonly EZData.Property<bool> _privateFullStateVisibleProperty = new EZData.Property<bool>();
    /// <summary>
    /// An int rather than a bool: ViewChangedHandler sets 1 in the city view and 2 in the world and
    /// kingdoms views.
    /// </summary>
    private readonly EZData.Property<int> _privateCityWorldCloseButtonVisibilityProperty = new EZData.Property<int>();
    private readonly EZData.Property<GameObject> _privateUpPanelMovableProperty = new EZData.Property<GameObject>();
    private readonly EZData.Property<GameObject> _privateBottomPanelMovableProperty = new EZData.Property<GameObject>();
    private readonly EZData.Property<GameObject> _privateTweenPositionStartProperty = new EZData.Property<GameObject>();
    private readonly EZData.Property<string> _privatePlayerVipStatusTypeProperty = new EZData.Property<string>();
    private readonly EZData.Property<string> _privatePlayerVipStatusTimeLeftProperty = new EZData.Property<string>();
    private readonly EZData.Property<int> _privatePlayerVipStatusBackgroundProperty = new EZData.Property<int>();
    /// <summary>
    /// Holds the remaining VIP time as an integer, written by UpdateVipStatusTime next to the
    /// formatted text.
    /// </summary>
    private readonly EZData.Property<int> _privatePlayerVipStatusProperty = new EZData.Property<int>();
    private readonly EZData.Property<string> _privatePlayerRatingValueProperty = new EZData.Property<string>();
    private readonly EZData.Property<string> _privateCurrentPositionProperty = new EZData.Property<string>();
    private readonly EZData.Property<string> _privatePlayerRatingTextProperty = new EZData.Property<string>();
    private readonly EZData.Property<string> _privateCurrentKingdomNameProperty = new EZData.Property<string>();
    private readonly EZData.Property<bool> _privateLocationProperty = new EZData.Property<bool>();
    private readonly EZData.Property<bool> _privateOutdoorSmallPanelVisibleProperty = new EZData.Property<bool>();
    private readonly EZData.Property<bool> _privateFullscreenIsOnProperty = new EZData.Property<bool>();
    private readonly EZData.Property<string> _privateKingdomsMapCaptionProperty = new EZData.Property<string>();
    /// <summary>
    /// Only the Y component changes here. CheckWorldPanelPos sets it to 0 in fullscreen and -54
    /// otherwise, and keeps X and Z as they are.
    /// </summary>
    private readonly EZData.Property<Vector3> _privateControlPanelPositionProperty = new EZData.Property<Vector3>();
    private readonly EZData.Property<Vector3> _privateKingdomsControlPanelPositionProperty = new EZData.Property<Vector3>();
    private readonly EZData.Property<bool> _privateKingdomViewHomeKingdomProperty = new EZData.Property<bool>();
    private readonly EZData.Property<string> _privateAllianceCityPowerProperty = new EZData.Property<string>();
    private readonly EZData.Property<bool> _privateShowAllianceCityButtonProperty = new EZData.Property<bool>();
    private readonly EZData.Property<Vector3> _privateAllianceCityButtonPositionProperty = new EZData.Property<Vector3>();
    private readonly EZData.Property<Texture2D> _privateAllianceCityRateIconProperty = new EZData.Property<Texture2D>();

    public EZData.Property<string> RatingTextProperty { get {return _privateRatingTextProperty; } }
    public string RatingText
    {
        get { return RatingTextProperty.GetValue();}
        set { RatingTextProperty.SetValue(value); }
    }
    /// <summary>
    /// State holds one of CITY_STATE, WORLD_STATE, KINGDOMS_STATE or ALLIANCE_CITY_STATE, chosen by
    /// UpdateState.
    /// </summary>
    public EZData.Property<int> StateProperty { get {return _privateStateProperty; } }
    public int State
    {
        get { return StateProperty.GetValue();}
        set { StateProperty.SetValue(value); }
    }
    public EZData.Property<bool> KingdomsViewResPanelEnableProperty { get {return _privateKingdomsViewResPanelEnableProperty; } }
    public bool KingdomsViewResPanelEnable
    {
        get { return KingdomsViewResPanelEnableProperty.GetValue();}
        set { KingdomsViewResPanelEnableProperty.SetValue(value); }
    }
    public EZData.Property<bool> DistanceVisibleProperty { get {return _privateDistanceVisibleProperty; } }
    public bool DistanceVisible
    {
        get { return DistanceVisibleProperty.GetValue();}
        set { DistanceVisibleProperty.SetValue(value); }
    }
    public EZData.Property<string> DistanceLabelProperty { get {return _privateDistanceLabelProperty; } }
    public string DistanceLabel
    {
        get { return DistanceLabelProperty.GetValue();}
        set { DistanceLabelProperty.SetValue(value); }
    }
    public EZData.Property<GameObject> DistanceGameObjectProperty { get {return _privateDistanceGameObjectProperty; } }
    public GameObject DistanceGameObject
    {
        get { return DistanceGameObjectProperty.GetValue();}
        set { DistanceGameObjectProperty.SetValue(value); }
    }
    /// <summary>
    /// Reading or writing through the variable context means that bindings into Hero's members
    /// follow when Init assigns a new instance.
    /// </summary>
    public HeroUpPanelContext Hero
    {
        get { return HeroEzVariableContext.Value; }
        set { HeroEzVariableContext.Value = value; }
    }
    public CounselorUpPanelContext Counselor
    {
        get { return CounselorEzVariableContext.Value; }
        set { CounselorEzVariableContext.Value = value; }
    }
    public EZData.Property<bool> FullStateVisibleProperty { get {return _privateFullStateVisibleProperty; } }
    public bool FullStateVisible
    {
        get { return FullStateVisibleProperty.GetValue();}
        set { FullStateVisibleProperty.SetValue(value); }
    }
    public EZData.Property<int> CityWorldCloseButtonVisibilityProperty { get {return _privateCityWorldCloseButtonVisibilityProperty; } }
    public int CityWorldCloseButtonVisibility
    {
        get { return CityWorldCloseButtonVisibilityProperty.GetValue();}
        set { CityWorldCloseButtonVisibilityProperty.SetValue(value); }
    }
    public EZData.Property<GameObject> UpPanelMovableProperty { get {return _privateUpPanelMovableProperty; } }
    public GameObject UpPanelMovable
    {
        get { return UpPanelMovableProperty.GetValue();}
        set { UpPanelMovableProperty.SetValue(value); }
    }
    public EZData.Property<GameObject> BottomPanelMovableProperty { get {return _privateBottomPanelMovableProperty; } }
    public GameObject BottomPanelMovable
    {
        get { return BottomPanelMovableProperty.GetValue();}
        set { BottomPanelMovableProperty.SetValue(value); }
    }
    public EZData.Property<GameObject> TweenPositionStartProperty { get {return _privateTweenPositionStartProperty; } }
    public GameObject TweenPositionStart
    {
        get { return TweenPositionStartProperty.GetValue();}
        set { TweenPositionStartProperty.SetValue(value); }
    }
    public EZData.Property<string> PlayerVipStatusTypeProperty { get {return _privatePlayerVipStatusTypeProperty; } }
    public string PlayerVipStatusType
    {
        get { return PlayerVipStatusTypeProperty.GetValue();}
        set { PlayerVipStatusTypeProperty.SetValue(value); }
    }
    public EZData.Property<string> PlayerVipStatusTimeLeftProperty { get {return _privatePlayerVipStatusTimeLeftProperty; } }
    public string PlayerVipStatusTimeLeft
    {
        get { return PlayerVipStatusTimeLeftProperty.GetValue();}
        set { PlayerVipStatusTimeLeftProperty.SetValue(value); }
    }
    public EZData.Property<int> PlayerVipStatusBackgroundProperty { get {return _privatePlayerVipStatusBackgroundProperty; } }
    public int PlayerVipStatusBackground
    {
        get { return PlayerVipStatusBackgroundProperty.GetValue();}
        set { PlayerVipStatusBackgroundProperty.SetValue(value); }
    }
    public EZData.Property<int> PlayerVipStatusProperty { get {return _privatePlayerVipStatusProperty; } }
    public int PlayerVipStatus
    {
        get { return PlayerVipStatusProperty.GetValue();}
        set { PlayerVipStatusProperty.SetValue(value); }
    }
    public EZData.Property<string> PlayerRatingValueProperty { get {return _privatePlayerRatingValueProperty; } }
    public string PlayerRatingValue
    {
        get { return PlayerRatingValueProperty.GetValue();}
        set { PlayerRatingValueProperty.SetValue(value); }
    }
    public EZData.Property<string> CurrentPositionProperty { get {return _privateCurrentPositionProperty; } }
    public string CurrentPosition
    {
        get { return CurrentPositionProperty.GetValue();}
        set { CurrentPositionProperty.SetValue(value); }
    }
    public EZData.Property<string> PlayerRatingTextProperty { get {return _privatePlayerRatingTextProperty; } }
    public string PlayerRatingText
    {
        get { return PlayerRatingTextProperty.GetValue();}
        set { PlayerRatingTextProperty.SetValue(value); }
    }
    public EZData.Property<string> CurrentKingdomNameProperty { get {return _privateCurrentKingdomNameProperty; } }
    public string CurrentKingdomName
    {
        get { return CurrentKingdomNameProperty.GetValue();}
        set { CurrentKingdomNameProperty.SetValue(value); }
    }
    public EZData.Property<bool> LocationProperty { get {return _privateLocationProperty; } }
    public bool Location
    {
        get { return LocationProperty.GetValue();}
        set { LocationProperty.SetValue(value); }
    }
    public EZData.Property<bool> OutdoorSmallPanelVisibleProperty { get {return _privateOutdoorSmallPanelVisibleProperty; } }
    public bool OutdoorSmallPanelVisible
    {
        get { return OutdoorSmallPanelVisibleProperty.GetValue();}
        set { OutdoorSmallPanelVisibleProperty.SetValue(value); }
    }
    public EZData.Property<bool> FullscreenIsOnProperty { get {return _privateFullscreenIsOnProperty; } }
    public bool FullscreenIsOn
    {
        get { return FullscreenIsOnProperty.GetValue();}
        set { FullscreenIsOnProperty.SetValue(value); }
    }
    public EZData.Property<string> KingdomsMapCaptionProperty { get {return _privateKingdomsMapCaptionProperty; } }
    public string KingdomsMapCaption
    {
        get { return KingdomsMapCaptionProperty.GetValue();}
        set { KingdomsMapCaptionProperty.SetValue(value); }
    }
    public EZData.Property<Vector3> ControlPanelPositionProperty { get {return _privateControlPanelPositionProperty; } }
    public Vector3 ControlPanelPosition
    {
        get { return ControlPanelPositionProperty.GetValue();}
        set { ControlPanelPositionProperty.SetValue(value); }
    }
    public EZData.Property<Vector3> KingdomsControlPanelPositionProperty { get {return _privateKingdomsControlPanelPositionProperty; } }
    public Vector3 KingdomsControlPanelPosition
    {
        get { return KingdomsControlPanelPositionProperty.GetValue();}
        set { KingdomsControlPanelPositionProperty.SetValue(value); }
    }
    public EZData.Property<bool> KingdomViewHomeKingdomProperty { get {return _privateKingdomViewHomeKingdomProperty; } }
    public bool KingdomViewHomeKingdom
    {
        get { return KingdomViewHomeKingdomProperty.GetValue();}
        set { KingdomViewHomeKingdomProperty.SetValue(value); }
    }
    public EZData.Property<string> AllianceCityPowerProperty { get {return _privateAllianceCityPowerProperty; } }
    public string AllianceCityPower
    {
        get { return AllianceCityPowerProperty.GetValue();}
        set { AllianceCityPowerProperty.SetValue(value); }
    }
    public EZData.Property<bool> ShowAllianceCityButtonProperty { get {return _privateShowAllianceCityButtonProperty; } }
    public bool ShowAllianceCityButton
    {
        get { return ShowAllianceCityButtonProperty.GetValue();}
        set { ShowAllianceCityButtonProperty.SetValue(value); }
    }
    public EZData.Property<Vector3> AllianceCityButtonPositionProperty { get {return _privateAllianceCityButtonPositionProperty; } }
    public Vector3 AllianceCityButtonPosition
    {
        get { return AllianceCityButtonPositionProperty.GetValue();}
        set { AllianceCityButtonPositionProperty.SetValue(value); }
    }
    public EZData.Property<Texture2D> AllianceCityRateIconProperty { get {return _privateAllianceCityRateIconProperty; } }
    public Texture2D AllianceCityRateIcon
    {
        get { return AllianceCityRateIconProperty.GetValue();}
        set { AllianceCityRateIconProperty.SetValue(value); }
    }
#endregion

    public bool IsFullscreen => _isFullScreen;
    /// <summary>
    /// On screens with a safe area the top-bar clicks always go through. Otherwise they are ignored
    /// while fullscreen is on. AllianceResourcesClick, BankBtnClick and OpenBuyResource all check
    /// this first.
    /// </summary>
    public bool NeedToSkipTopButtonsClick{get { return Screen.HasSafeArea() ? false : _isFullScreen; }}

    /// <summary>
    /// Ignored while any panel is opening or visible, so fullscreen can only be toggled from the
    /// bare map.
    /// </summary>
    public void FullScreenBtnClick()
    {
        if (PanelManager.Instance.IsPanelOpening || PanelManager.Instance.IsAnyPanelVisible) return;

        // Flips the request flag, but forces it to false when already fullscreen, because that
        // click turns fullscreen off. Not fullscreen with the flag false: the flag becomes true
        // and fullscreen turns on. Fullscreen on: the flag ends false and fullscreen turns off.
        _fullscreenBtnClicked = !_fullscreenBtnClicked;
        if (_isFullScreen) _fullscreenBtnClicked = false;
        PlayerClickSound();
        // Neither off nor on is passed, so TurnFullscreenOnOff simply inverts _isFullScreen.
        TurnFullscreenOnOff(false);
    }

    /// <summary>
    /// If the active panel already shows the general resource sell building, this only switches
    /// that panel to tab 1. Otherwise it looks the building up and opens its panel at tab 1, and
    /// does nothing when no such building exists.
    /// </summary>
    public void AllianceResourcesClick()
    {
        if (NeedToSkipTopButtonsClick || PanelManager.Instance.IsPanelOpening) return;

        var generalResourceSellBuildingPanel = PanelManager.Instance.ActivePanel as AllianceCityBuildingPanel;
        if (generalResourceSellBuildingPanel != null && generalResourceSellBuildingPanel.Data != null)
        {
            // The panel data carries either a dictionary "building" entry or a "buildingData"
            // entry. The alliance building type is read from whichever one is present.
            var buildingType = generalResourceSellBuildingPanel.Data.Contain("building") ? generalResourceSellBuildingPanel.Data.Get<DictionaryInfo.Building>("building").AllianceBuildingType : generalResourceSellBuildingPanel.Data.Get<BuildingData>("buildingData").Building.AllianceBuildingType;
            if(buildingType == Braredex.Vikings.Server.API.Dictionary.AllianceBuildingType.GeneralResourceSellBuilding)
            {
                generalResourceSellBuildingPanel.SetTab(1);
                return;
            }
        }

        var building = DataHelper.GetBuildingByType(Braredex.Vikings.Server.API.Dictionary.AllianceBuildingType.GeneralResourceSellBuilding);
		if(building != null)
			PanelManager.OpenBuildingPanel(building, 1);
    }


    public virtual void AllianceCityPowerClick()
    {
        // Opens the tribal temple building panel with these fixed arguments when the building
        // exists; otherwise the click has no effect. It is virtual so derived panels can route it
        // elsewhere.
        var building = DataHelper.GetBuildingByType(Braredex.Vikings.Server.API.Dictionary.AllianceBuildingType.TribalTemple);
        if(building != null)
			PanelManager.OpenBuildingPanel(building, 2, -1, -1f, 2);
    }

    void UpdateAllianceCityPowerValue()
    {
        // Formats the alliance city's power with a comma thousands separator for the bound label.
        AllianceCityPower = Helper.FormatNumberWithSeparator(CoreBase.Game.User.AllianceCity.Data.Power, ",", false);
    }

    /// <summary>
    /// Update and None both refresh the power text. None also re-evaluates the button, while Remove
    /// only hides it and leaves the power text alone. Other update types change nothing here.
    /// </summary>
    void AllianceCityChangedHandler(UpdateTypes type)
    {
        if (type == UpdateTypes.Update || type == UpdateTypes.None)
        {
            UpdateAllianceCityPowerValue();
        }

        if (type == UpdateTypes.None)
        {
            UpdateAllianceCityButton();
        }
        else if (type == UpdateTypes.Remove)
        {
            HideAllianceCityButton();
        }
    }


    /// <summary>
    /// Any alliance change re-evaluates the button, whatever the update type.
    /// </summary>
    void AllianceChangedHandler(UpdateTypes type)
    {
        UpdateAllianceCityButton();
    }

    /// <summary>
    /// Derived classes map the button's current position to its hidden position. They receive the
    /// current value so they can keep the axes they don't move.
    /// </summary>
    protected abstract Vector3 GetAllianceCityButtonHidePosition(Vector3 pos);

    protected virtual void HideAllianceCityButton()
    {
        ShowAllianceCityButton = false;
        AllianceCityButtonPosition = GetAllianceCityButtonHidePosition(AllianceCityButtonPosition);
    }

    protected abstract Vector3 GetAllianceCityButtonShowPosition(Vector3 pos);

    /// <summary>
    /// The button shows only when KingdomView_v2 reports the alliance city in the current kingdom,
    /// and its position follows that choice. The map button is then told to refresh its visibility
    /// so it reflects the change.
    /// </summary>
    protected virtual void UpdateAllianceCityButton()
    {
        ShowAllianceCityButton = KingdomView_v2.IsAllianceCityInCurrentKingdom();
        AllianceCityButtonPosition = ShowAllianceCityButton ? GetAllianceCityButtonShowPosition(AllianceCityButtonPosition) : GetAllianceCityButtonHidePosition(AllianceCityButtonPosition);
        Ngui.gui.MapButton.UpdateVisibility();
    }

    /// <summary>
    /// Passes 1 to ShowRatings, where LeaderboardClickHandler passes 0.
    /// </summary>
    public void AllianceCityRatingClick()
    {
        PanelManager.ShowRatings(1);
    }

    public void GoToAllianceCity()
    {
        PlayerClickSound();
		// Centers the kingdom view on the alliance city point, shifted by the view's alliance city
		// offset.
		KingdomView_v2.ShowLocation(CoreBase.Game.User.AllianceCity.Data.Point, KingdomView_v2.AllianceCityOffset, true);
    }

    /// <summary>
    /// Each OpenBuy... method only forwards its item type to OpenBuyResource, which applies the
    /// click guards and opens the shop.
    /// </summary>
    public void OpenBuyFood()
    {
        OpenBuyResource(Braredex.Vikings.Server.API.Dictionary.ItemType.Food);
    }

    public void OpenBuyWood()
    {
        OpenBuyResource(Braredex.Vikings.Server.API.Dictionary.ItemType.Wood);
    }

    public void OpenBuyStone()
    {
        OpenBuyResource(Braredex.Vikings.Server.API.Dictionary.ItemType.Stone);
    }

    public void OpenBuyIron()
    {
        OpenBuyResource(Braredex.Vikings.Server.API.Dictionary.ItemType.Iron);
    }

    public void OpenBuySilver()
    {
        OpenBuyResource(Braredex.Vikings.Server.API.Dictionary.ItemType.Silver);
    }

    /// <summary>
    /// Plays the click sound and the building's own sound, then opens the warrior building panel in
    /// the current city at tab 1. If that building isn't built, it shows an alert whose button goes
    /// back.
    /// </summary>
    public void HeroAvatarClick()
    {
        PlayerClickSound();
        SoundManager.Instance.PlaySoundByBuildingType(DictionaryInfo.BuildingType.PalaceWarrior);

        var buildings = DataHelper.GetBuildingsByType(DictionaryInfo.BuildingType.PalaceWarrior, CoreBase.Game.User.CurrentCityId);
        if (buildings.Count == 0)
        {
            PanelManager.OpenAlertDialog(Language.Message.Attention, "Здание Чертог Воина не построено.Х", PanelManager.Back, Language.Common.Back);
            return;
        }

        // When more than one building matches, the first one returned is used.
        var building = buildings[0];
        PanelManager.OpenBuildingPanel(building, 1, 0);
    }

    public void LeaderboardClickHandler()
    {
        PanelManager.ShowRatings(0);
    }

    /// <summary>
    /// Builds the PanelData by hand instead of calling OpenBuildingPanel, so that both tabIndex 2
    /// and statisticTabIndex 3 can be set for the castle's panel.
    /// </summary>
    public void PowerClickHandler()
    {
        PlayerClickSound();
        var buildings = DataHelper.GetBuildingsByType(DictionaryInfo.BuildingType.Castle, CoreBase.Game.User.CurrentCityId);
        if (buildings.Count == 0)
        {
            PanelManager.OpenAlertDialog(Language.Message.Attention, "Здание Дворец не построено.Х", PanelManager.Back, Language.Common.Back);
            return;
        }

        var building = buildings[0];

        var panelData = new PanelData();
        panelData.CityId = building.CityId;
        panelData.PlacementId = building.PlacementId;
        panelData.Set("buildingData", building);
        panelData.Set("tabIndex", 2);
        panelData.Set("statisticTabIndex", 3);
        PanelManager.Instance.OpenPanel(typeof(BuildingPanel), panelData);
    }

    public void OpenVipStatusPanel()
    {
        PanelManager.Instance.OpenPanel(IoCSetup.ResolveType<VipAccountPanel>());
    }

    /// <summary>
    /// Does nothing when top-bar clicks are skipped, a panel is opening, or the bank panel is
    /// already active.
    /// </summary>
    public void BankBtnClick()
    {
        if (NeedToSkipTopButtonsClick ||PanelManager.Instance.IsPanelOpening) return;
        if (PanelManager.Instance.ActivePanel is BankPanel) return;
        if (PanelManager.Instance.ActivePanel is BankPanel) return;

        PanelManager.OpenBankWithoutTrigger(0);
    }

    /// <summary>
    /// Centers the view on the player's current city with a zero offset, then goes back from the
    /// current panel.
    /// </summary>
    public void GoToUserCity()
    {
        PlayerClickSound();

        KingdomView_v2.ShowLocation(CoreBase.Game.User.CurrentCity.Point, new Vector2());

        PanelManager.Back();
    }

    public void ShowBookmarksPanel()
    {
        PlayerClickSound();
        PanelManager.OpenBookmarksPanel(false);
    }

    public void ShowNavigatorPanel()
    {
        PlayerClickSound();
        PanelManager.OpenNavigation();
    }

    /// <summary>
    /// Closes every open panel first, so the go-to dialog opens alone.
    /// </summary>
    public void ShowGoToPositionDialog()
    {
        PlayerClickSound();
        PanelManager.CloseAll(true);
        PanelManager.ShowGoToPositionDialog();
    }

    public void FindKingdom()
    {
        PanelManager.Instance.OpenPanel(typeof(KingdomFindDialog), null);
    }

    /// <summary>
    /// Moves the kingdoms view to the player's home kingdom id from DataHelper.
    /// </summary>
    public void HomeKingdom()
    {
        var homeKingdomId = DataHelper.KingdomsKingdomId;
        KingdomsView.Instance.LookAtKingdom(homeKingdomId);
    }

    /// <summary>
    /// Must run before the panel is used. It resets the fullscreen flags, starts the endless timer
    /// loop, subscribes every handler and then sets the initial state from the current view.
    /// </summary>
    public override void Init()
    {
        base.Init();

        _isFullScreen = false;
        _fullscreenBtnClicked = false;
        OutdoorSmallPanelVisible = true;
        State = CITY_STATE;
        // The loop runs on PanelManager's coroutine host and never ends on its own.
        PanelManager.Instance.StartCoroutine(UpdateFrameCoroutine());
        CoreBase.Game.CityManager.CityChanged += ChangeUpPanelParametersHandler;
        CoreBase.Game.VipStatusManager.Changed += VipStatusChangedHandler;
        ViewSwitcher.Instance.Changed += ViewChangedHandler;
        PanelManager.Instance.PanelClosed += PanelClosedHandler;
        PanelManager.Instance.PanelOpened += PanelOpenedHandler;
        PanelManager.Instance.PanelWillChange += PanelWillChangeHandler;
        CoreBase.Game.UserManager.UserChanged += UserChangedHandler;
        CoreBase.Game.GameStopped += GameStoppedHandler;
        // Updates from either Hero or Counselor refresh the power rating text.
        Hero = new HeroUpPanelContext();
        Hero.OnUpdate += UpdateRatingValue;
        Counselor = new CounselorUpPanelContext();
        Counselor.OnUpdate += UpdateRatingValue;
        CoreBase.Game.AllianceCityManager.AllianceCityChanged += AllianceCityChangedHandler;
        CoreBase.Game.AllianceManager.AllianceChanged += AllianceChangedHandler;

        // Default arguments: fullscreen is left alone, and an alliance-city view that is still
        // switching keeps its current state.
        UpdateState();
    }

    /// <summary>
    /// off takes precedence over on, and with neither the mode is inverted. outterClick drops the
    /// player's request so fullscreen isn't restored after panels close. The result is mirrored to
    /// FullscreenIsOn and passed to PanelManager with the forced flag. PanelClosedHandler, for
    /// example, calls this with on so fullscreen turns on whatever its current value.
    /// </summary>
    public void TurnFullscreenOnOff(bool forced, bool off = false, bool on = false, bool outterClick = false)
    {
        if (off) _isFullScreen = false;
        else if (on) _isFullScreen = true;
        else _isFullScreen = !_isFullScreen;
        if(outterClick) _fullscreenBtnClicked = false;
        FullscreenIsOn = _isFullScreen;
        PanelManager.Instance.OutdoorFullscreen(_isFullScreen, forced);
    }

    public void InitAllianceCityRateBlock()
    {
        var path = CoreBase.Game.Dictionary.AllianceCity.Images.RateIcon;

        // When the path hasn't changed, the icon already loaded is kept and no load is started.
        if (path != _lastAllianceCityRatePath)
        {
            Bundles.Textures.UnloadAsset(_lastAllianceCityRatePath);
            _lastAllianceCityRatePath = path;
            // The load is asynchronous, so AllianceCityRateIcon is set only when the callback
            // runs.
            Bundles.Textures.Load(new LoadWaiter<Texture2D>
            {
                Preload = false,
                sender = this,
                Callback = texture => AllianceCityRateIcon = texture
            }, _lastAllianceCityRatePath);
        }
    }

    protected virtual void UpdateRatingValue()
    {
        // Shows the user's power with a comma thousands separator. Hero, Counselor and user-change
        // events all call this.
        PlayerRatingValue = Helper.FormatNumberWithSeparator(CoreBase.Game.User.Power, ",", false);
    }


    /// <summary>
    /// In the city view the kingdom-view handlers are detached. Elsewhere they are removed and then
    /// re-added, so repeated calls never stack duplicate subscriptions, and both handlers are
    /// called once right away so the UI doesn't wait for the next event.
    /// </summary>
    protected virtual void UpdateOutdoorPosition()
    {
        if (KingdomView_v2.Instance == null) return;
        if (ViewSwitcher.Instance.CurrentViewType == GUILocationType.City)
        {
            KingdomView_v2.Instance.KingdomChanged -= Instance_KingdomChanged;
            KingdomView_v2.Instance.PositionChanged -= Instance_PositionChanged;
        }
        else
        {
            KingdomView_v2.Instance.KingdomChanged -= Instance_KingdomChanged;
            KingdomView_v2.Instance.PositionChanged -= Instance_PositionChanged;
            KingdomView_v2.Instance.KingdomChanged += Instance_KingdomChanged;
            KingdomView_v2.Instance.PositionChanged += Instance_PositionChanged;

            var kingdomId = KingdomView_v2.Instance.CurrentKingdomId;
            // Runs before the position handler, because Instance_PositionChanged reads
            // KingdomViewHomeKingdom, which is set here.
            Instance_KingdomChanged(kingdomId);

            Instance_PositionChanged(KingdomView_v2.Instance.TargetLocationPoint);
        }
    }

    private void Instance_KingdomChanged(int kingdomId)
    {
        // The city point's Z is compared against the kingdom id to decide whether this is the home
        // kingdom.
        KingdomViewHomeKingdom = CoreBase.Game.User.CurrentCity.Point.Z == kingdomId;

        CurrentKingdomName = LanguageHelper.GetKingdomName(kingdomId);

        UpdateAllianceCityButton();
    }

    protected virtual void HideDistance()
    {
        DistanceVisible = false;
    }

    /// <summary>
    /// Empty hook for derived classes. Instance_PositionChanged calls it each time it shows a
    /// distance.
    /// </summary>
    protected virtual void RunHideDistanceAnimation()
    {

    }

    /// <summary>
    /// Returns null when there is no user or no current city, so callers must check before using
    /// the point.
    /// </summary>
    protected static Point GetCityPoint()
    {
        User usr = CoreBase.Game.User;
        return (usr == null || usr.CurrentCity == null) ? null : usr.CurrentCity.Point;
    }

    /// <summary>
    /// true stops any quick hide and starts a fade-in only if none is running and the widget's
    /// alpha is below 1. false stops a fade-in and starts a quick hide unless one is running. The
    /// guards matter because this is called on every position change.
    /// </summary>
    protected void UpdateVisible(bool b)
    {
        if (b)
        {
            if (_quickhideDistanceCoroutine != null) PanelManager.Instance.StopCoroutine(_quickhideDistanceCoroutine);
            _quickhideDistanceCoroutine = null;

            if (_showDistanceCoroutine == null && DistanceGameObject != null)
            {
                var widget = DistanceGameObject.GetComponent<UIWidget>();

                if (widget && widget.alpha < 1)
                {
                    _showDistanceCoroutine = ShowDistanceCoroutine();
                    PanelManager.Instance.StartCoroutine(_showDistanceCoroutine);
                }
            }           
        }
        else
        {
            if (_showDistanceCoroutine != null) PanelManager.Instance.StopCoroutine(_showDistanceCoroutine);
            _showDistanceCoroutine = null;

            if (_quickhideDistanceCoroutine == null)
            {
                _quickhideDistanceCoroutine = QuickHideDistanceCoroutine();
                PanelManager.Instance.StartCoroutine(_quickhideDistanceCoroutine);
            }
        }
    }

    /// <summary>
    /// Hook run once after the fade-in's initial delay and before its loop.
    /// </summary>
    protected virtual void ShowDistanceCoroutine_ResetObjects()
    {

    }

    /// <summary>
    /// Raises alpha by 0.05 per frame, so a fully hidden widget needs 20 frames to reach 1.
    /// </summary>
    protected virtual void ShowDistanceCoroutine_ChangeObjects()
    {
        DistanceGameObject.GetComponent<UIWidget>().alpha += 0.05f;
    }

    /// <summary>
    /// Waits 0.1 s, then raises alpha each frame until it reaches 1.
    /// </summary>
    IEnumerator ShowDistanceCoroutine()
    {
        yield return new WaitForSeconds(0.1f);
        ShowDistanceCoroutine_ResetObjects();
        while (DistanceGameObject.GetComponent<UIWidget>().alpha < 1)
        {
            ShowDistanceCoroutine_ChangeObjects();
            yield return null;
        }
        // Clears the handle at the end, so UpdateVisible can start another fade-in later.
        PanelManager.Instance.StopCoroutine(_showDistanceCoroutine);
        _showDistanceCoroutine = null;
    }

    /// <summary>
    /// Protected so derived classes can start it, keeping the enumerator in _hideDistanceCoroutine.
    /// After 5 s it lowers alpha by 0.05 per frame until it reaches 0, taking 20 frames from fully
    /// opaque, then clears its handle.
    /// </summary>
    protected IEnumerator HideDistanceCoroutine()
    {
        yield return new WaitForSeconds(5);
        while (DistanceGameObject.GetComponent<UIWidget>().alpha > 0)
        {
            DistanceGameObject.GetComponent<UIWidget>().alpha -= 0.05f;
            yield return null;
        }
        PanelManager.Instance.StopCoroutine(_hideDistanceCoroutine);
        _hideDistanceCoroutine = null;
    }

    /// <summary>
    /// Forces alpha back to 1, so every quick hide runs a full fade from opaque.
    /// </summary>
    protected virtual void QuickHideDistanceCoroutine_ResetObjects()
    {
        DistanceGameObject.GetComponent<UIWidget>().alpha = 1;
    }

    /// <summary>
    /// Checks for null because the distance object or its widget may be gone while the fade is
    /// still running.
    /// </summary>
    protected virtual void QuickHideDistanceCoroutine_ChangeObjects()
    {
        if (!DistanceGameObject) return;

        var widget = DistanceGameObject.GetComponent<UIWidget>();
        if (!widget) return;

        widget.alpha -= 0.05f;
    }

    /// <summary>
    /// Waits 0.1 s and stops early if the distance object or widget is missing. Otherwise it resets
    /// alpha to 1 and lowers it each frame until it reaches 0.
    /// </summary>
    IEnumerator QuickHideDistanceCoroutine()
    {
        yield return new WaitForSeconds(0.1f);

        if (!DistanceGameObject) yield break;

        var widget = DistanceGameObject.GetComponent<UIWidget>();
        if (!widget) yield break;

        QuickHideDistanceCoroutine_ResetObjects();
        while (widget.alpha > 0)
        {
            QuickHideDistanceCoroutine_ChangeObjects();
            yield return null;
        }
        PanelManager.Instance.StopCoroutine(_quickhideDistanceCoroutine);
    }

    protected virtual string GetCurrentPosition(Point position)
    {
        // Derived classes may override this to format the coordinate text differently.
        return Helper.CoordToUIString(position, false);
    }

    /// <summary>
    /// Updates the coordinate text on every move. The distance indicator is used only in the world
    /// view of the home kingdom, and its visibility is judged by the derived class from the city's
    /// view coordinates.
    /// </summary>
    protected virtual void Instance_PositionChanged(Point position)
    {
        Point city = GetCityPoint();

        // With no position or no city, nothing changes, not even CurrentPosition.
        if (position == null || city == null) return;
		
        CurrentPosition = GetCurrentPosition(position);

        // Outside the home kingdom or the world view, the distance indicator is hidden and the
        // fades are left as they are.
        if (!KingdomViewHomeKingdom || ViewSwitcher.Instance.CurrentViewType != GUILocationType.World )
        {
            HideDistance();
            return;
        }

        if (DistanceGameObject == null)
            return;

        Vector2 cityPoint = KingdomView_v2.Instance.GetCoords(city);

        bool isHomeVisible = IsHomeVisible(cityPoint);

        // A city that is off screen fades the indicator in; a city that is visible quick-hides it.
        UpdateVisible(!isHomeVisible);

        if (isHomeVisible)
        {
            // DistanceVisible is cleared only once the fade has fully reached 0, so the quick hide
            // can still be seen.
            if (DistanceGameObject.GetComponent<UIWidget>().alpha <= 0)
            {
                HideDistance();
            }

            return;
        }


        DistanceVisible = true;

        // The distance from the city to the viewed position is rounded to the nearest whole number
        // and placed into the localized format string.
        DistanceLabel = string.Format(Language.WatchTower_Dialog.League, Mathf.RoundToInt(city.DistanceTo(position)));

        RunHideDistanceAnimation();

        // The angle points from the city to the viewed position. City (10,10) and position (10,20)
        // give dx 0, dy 10 and an angle of 90°, so the arrow is rotated by -90° about the Z axis.
        int dx = position.X - city.X;
        int dy = position.Y - city.Y;
        float angle = Mathf.Atan2(dy, dx) * 180.0f / Mathf.PI;

        // Needs a child named "DistanceArrow" under the distance object.
        DistanceGameObject.transform.Find("DistanceArrow").rotation = Quaternion.AngleAxis(-angle, Vector3.forward);
    }  

    protected abstract bool IsHomeVisible(Vector2 globalCityPoint);

    protected virtual void HideDistanceObject()
    {
        DistanceVisible = false;
    }

    /// <summary>
    /// Stops all three fades and clears their handles, so the next UpdateVisible starts from a
    /// clean state.
    /// </summary>
    private void ClearDistanceCoroutines()
    {
        if (_hideDistanceCoroutine != null) PanelManager.Instance.StopCoroutine(_hideDistanceCoroutine);
        _hideDistanceCoroutine = null;

        if (_showDistanceCoroutine != null) PanelManager.Instance.StopCoroutine(_showDistanceCoroutine);
        _showDistanceCoroutine = null;

        if (_quickhideDistanceCoroutine != null) PanelManager.Instance.StopCoroutine(_quickhideDistanceCoroutine);
        _quickhideDistanceCoroutine = null;
    }

    /// <summary>
    /// Ticks once per second. When there is no user or city list yet, it waits an extra second, so
    /// checks are two seconds apart until data arrives.
    /// </summary>
    private IEnumerator UpdateFrameCoroutine()
    {
        while (true)
        {
            yield return new WaitForSeconds(1);
            if (CoreBase.Game.User == null || CoreBase.Game.User.Cities == null)
            {
                yield return new WaitForSeconds(1);
                continue;
            }
            UpdateVipStatusTime();
            UpdateFrame();
        }
    }

    private void UpdateFrame()
    {
        if (CoreBase.Game == null && CoreBase.Game.User == null) return;
    }

    /// <summary>
    /// Ignored when top-bar clicks are skipped or a panel is opening. It does nothing when the shop
    /// is already open for the same item type, and otherwise plays the items sound and opens the
    /// shop for the current city.
    /// </summary>
    private void OpenBuyResource(Braredex.Vikings.Server.API.Dictionary.ItemType type)
    {
        if (NeedToSkipTopButtonsClick ||PanelManager.Instance.IsPanelOpening) return;
        var panel = PanelManager.Instance.ActivePanel as SimpleResourcesShopPanel;
        if (panel != null && panel.Data != null && panel.GetData<Braredex.Vikings.Server.API.Dictionary.ItemType>("itemType") == type)
            return;

        SoundManager.Instance.PlaySoundByName("items");

        var data = new PanelData();
        data.CityId = CoreBase.Game.User.CurrentCityId;
        data.Set("itemType", type);

        // The panel type is resolved through IoCSetup, so a registered replacement type can be
        // opened instead.
        PanelManager.Instance.OpenPanel(IoCSetup.ResolveType<SimpleResourcesShopPanel>(), data);
    }

    /// <summary>
    /// Virtual so derived panels can change the click sound used by every button here.
    /// </summary>
    protected virtual void PlayerClickSound()
    {
        SoundManager.Instance.PlaySoundByName("click_base");
    }

    /// <summary>
    /// A fixed position for the base control's show animation.
    /// </summary>
    protected override Vector3 GetShowPosition()
    {
        return new Vector3(-384, 0, 0);
    }

    /// <summary>
    /// Hides the distance indicator and sets Location and the close-button mode for the new view.
    /// It then updates the state, clears the distance fades, leaves fullscreen with forced, and
    /// reattaches the kingdom-view handlers. The alliance-city view leaves Location and the button
    /// mode unchanged, and an unknown view is logged.
    /// </summary>
    void ViewChangedHandler()
    {
        HideDistanceObject();

        switch (ViewSwitcher.Instance.CurrentViewType)
        {
            case GUILocationType.City:
                Location = true;

                CityWorldCloseButtonVisibility = 1;
                break;
            case GUILocationType.World:
            case GUILocationType.Kingdoms:
                Location = false;

                CityWorldCloseButtonVisibility = 2;
                FullscreenIsOn = false;
                UpdateAllianceCityButton();
                break;
			case GUILocationType.AllianceCity:
				break;
            default:
                CoreBase.LogError("Unkonwn view type: {0}", ViewSwitcher.Instance.CurrentViewType);
                break;
        }
        // disableFullscreen clears the flags before the control panel's Y is computed, so world
        // and kingdoms views get -54. Forcing the alliance update sets the alliance-city state
        // even while the view is still switching.
        UpdateState(true, true);
        ClearDistanceCoroutines();
        OutdoorSmallPanelVisible = true;
        // Fullscreen is reset for every view type, including city and alliance city.
        _isFullScreen = false;
        _fullscreenBtnClicked = false;
        PanelManager.Instance.OutdoorFullscreen(_isFullScreen, true);

        // Runs last, so the position handlers see the new view type and the new state.
        UpdateOutdoorPosition();
    }

    void UserChangedHandler()
    {
        UpdateRatingValue();
    }

    public void ChangeUpPanelParametersHandler(int id)
    {

    }

    void PanelOpenedHandler(DynamicControl v)
    {
        // The small panel stays visible when not in fullscreen, or when panels are open, unless
        // the only open panel is a world-location or go-to-position dialog. In fullscreen: no
        // panels gives false, one world-location dialog gives false, and two panels give true.
        OutdoorSmallPanelVisible = (PanelManager.Instance.PanelCount > 0 && (PanelManager.Instance.PanelCount != 1 || (PanelManager.Instance.GetPanel<WorldLocationDialog>() == null && PanelManager.Instance.GetPanel<GoToPositionDialog>() == null))) || !_isFullScreen;
        UpdateState(false);
    }

    void PanelClosedHandler(DynamicControl v)
    {
        OutdoorSmallPanelVisible = (PanelManager.Instance.PanelCount > 0 && (PanelManager.Instance.PanelCount != 1 || (PanelManager.Instance.GetPanel<WorldLocationDialog>() == null && PanelManager.Instance.GetPanel<GoToPositionDialog>() == null))) || !_isFullScreen;
        UpdateState(false);
        // Restores fullscreen once every panel has closed, but only if the player had asked for
        // it.
        if (_fullscreenBtnClicked && PanelManager.Instance.PanelCount == 0)
            TurnFullscreenOnOff(true, on: true);
    }

    /// <summary>
    /// Acts only when the scene is about to be hidden and the player had asked for fullscreen. It
    /// leaves fullscreen after DefaultControlShowFrameDelay - 1 frames but keeps the request flag,
    /// so PanelClosedHandler can restore fullscreen later.
    /// </summary>
    void PanelWillChangeHandler(bool isSceneVisible)
    {
        if (isSceneVisible) return;
        if (!_fullscreenBtnClicked) return;
        Helper.WaitFrame(PanelManager.DefaultControlShowFrameDelay - 1, () =>
        {
            _isFullScreen = false;
            PanelManager.Instance.OutdoorFullscreen(_isFullScreen, true);
        });

    }

    /// <summary>
    /// When a panel fully covers the scene (visible, not still opening, scene hidden), the state is
    /// CITY_STATE. The exception is ALLIANCE_CITY_STATE, used when an alliance-city panel is
    /// visible and the send-resources panel isn't. Otherwise the state follows the current view.
    /// </summary>
    protected virtual void UpdateState(bool disableFullscreen = false, bool allianceForseUpdate = false)
    {
        if (!PanelManager.Instance.IsPanelOpening && PanelManager.Instance.IsAnyPanelVisible && !PanelManager.Instance.IsSceneVisible)
        {
            FullStateVisible = false;
            if (PanelManager.Instance.IsAnyAllianceCityPanelVisible)
            {
                var panel = PanelManager.Instance.GetPanel<SendResourcesPanel>();
                if (panel == null || !panel.Visible)
                    State = ALLIANCE_CITY_STATE;
                else
                    State = CITY_STATE;
            }
            else
                State = CITY_STATE;

            return;
        }

        switch (ViewSwitcher.Instance.CurrentViewType)
        {
            case GUILocationType.City:
                State = CITY_STATE;
                FullStateVisible = true;
                break;
            case GUILocationType.World:
                State = WORLD_STATE;
                FullStateVisible = false;
                if (disableFullscreen)
                {
                    _isFullScreen = false;
                    _fullscreenBtnClicked = false;
                    OutdoorSmallPanelVisible = true;
                }
                // Recomputes the control panel's Y after any fullscreen reset above.
                CheckWorldPanelPos();
                break;
            case GUILocationType.Kingdoms:
                State = KINGDOMS_STATE;
                FullStateVisible = false;
                if (disableFullscreen)
                {
                    _isFullScreen = false;
                    _fullscreenBtnClicked = false;
                    OutdoorSmallPanelVisible = true;
                }
                CheckKingdomsPanelPos();
                UpdateLanguage();
                break;
			case GUILocationType.AllianceCity:
                // While the view is still switching into the alliance city, the state is left
                // unchanged unless allianceForseUpdate is passed.
                if (allianceForseUpdate || !ViewSwitcher.Instance.IsSwitching)
                {
                    FullStateVisible = false;
                    State = ALLIANCE_CITY_STATE;
                }
                break;
            default:
                State = CITY_STATE;
                FullStateVisible = true;
                break;
        }
    }

    /// <summary>
    /// Reloads the two kingdoms-view captions from the language tables each time the kingdoms state
    /// is entered.
    /// </summary>
    void UpdateLanguage()
    {
        PlayerRatingText = Language.RewardForBuildingsImprovement.Power;

        KingdomsMapCaption = Language.Kingdom_Dialog.Win_Name;
    }

    /// <summary>
    /// Clears the VIP flag so the timer stops writing until the next VIP change. In fast mode it
    /// returns before touching fullscreen; otherwise it leaves fullscreen with forced.
    /// </summary>
    void GameStoppedHandler()
    {
        _initVip = false;

        if (CoreBase.Game.IsFast)
            return;

        _isFullScreen = false;
        PanelManager.Instance.OutdoorFullscreen(_isFullScreen, true);
    }

    /// <summary>
    /// Ignored while there is no user. Otherwise it enables the timer and refreshes the values at
    /// once, instead of waiting for the next loop tick.
    /// </summary>
    void VipStatusChangedHandler(VipStatusData data)
    {
        if (CoreBase.Game.User == null)
            return;
        _initVip = true;
        UpdateVipStatusTime();
    }

    /// <summary>
    /// Writes nothing until a VIP change has been seen and the status time exists. It then stores
    /// the remaining time both cast to int and as formatted text.
    /// </summary>
    void UpdateVipStatusTime()
    {
        if (_initVip && CoreBase.Game != null && CoreBase.Game.VipStatusManager != null && CoreBase.Game.VipStatusManager.StatusTime != null)
        {
            var time = CoreBase.Game.VipStatusManager.StatusTime.RemainingTime;
            PlayerVipStatus = (int)time;
            PlayerVipStatusTimeLeft = Helper.SecondsToString(time);
        }
    }

    /// <summary>
    /// The Y is 0 in fullscreen and -54 otherwise; X and Z are kept.
    /// </summary>
    void CheckKingdomsPanelPos()
    {
        KingdomsControlPanelPosition = new Vector3(KingdomsControlPanelPosition.x, _isFullScreen ? 0 : -54, KingdomsControlPanelPosition.z);
    }

    void CheckWorldPanelPos()
    {
        ControlPanelPosition = new Vector3(ControlPanelPosition.x, _isFullScreen ? 0 : -54, ControlPanelPosition.z);
    }

}
