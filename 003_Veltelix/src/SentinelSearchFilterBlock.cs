/// <summary>
/// The header of the sentinel search filter. It holds bound title and value texts for building
/// type, level, search radius and result count, plus a flag for the type button. Level and location
/// clicks are passed on as events, and SelectLevel and SelectLocation show the chosen model's title
/// and raise the matching change event. CreateControls fills in the titles, sets the result to "0",
/// computes the radius and subscribes to building and city phantom changes so the radius and type
/// button stay current; Clean removes those subscriptions.
/// </summary>
public class SentinelSearchFilterBlock : DynamicControl
{
    /// <summary>
    /// SelectLocation and SelectLevel raise these with the chosen model, while the two click events
    /// carry no data.
    /// </summary>
    public event ParameterHandler<LocationTypesModel> ChangeLocationsEvent;
    public event ParameterHandler<LocationLevelsModel> ChangeLevelsEvent;
    public event EmptyHandler LevelClickEvent;
    public event EmptyHandler LocationClickEvent;

    public SentinelSearchFilterBlock()
        : base("BuildingsPanel/Sentinel/SearchTab/Filter/SentinelSearchFilter")
    {
    }

    private readonly EZData.Property<string> _privateTypeTitleTextProperty =
        new EZData.Property<string>();
    public EZData.Property<string> TypeTitleTextProperty
    {
        get
        {
            return _privateTypeTitleTextProperty;
        }
    }
    public string TypeTitleText
    {
        get
        {
            return TypeTitleTextProperty.GetValue();
        }
        set
        {
            TypeTitleTextProperty.SetValue(value);
        }
    }

    private readonly EZData.Property<string> _privateLevelTitleTextProperty =
        new EZData.Property<string>();
    public EZData.Property<string> LevelTitleTextProperty
    {
        get
        {
            return _privateLevelTitleTextProperty;
        }
    }
    public string LevelTitleText
    {
        get
        {
            return LevelTitleTextProperty.GetValue();
        }
        set
        {
            LevelTitleTextProperty.SetValue(value);
        }
    }

    private readonly EZData.Property<string> _privateTypeTextProperty =
        new EZData.Property<string>();
    public EZData.Property<string> TypeTextProperty
    {
        get
        {
            return _privateTypeTextProperty;
        }
    }
    public string TypeText
    {
        get
        {
            return TypeTextProperty.GetValue();
        }
        set
        {
            TypeTextProperty.SetValue(value);
        }
    }

    private readonly EZData.Property<string> _privateLevelTextProperty =
        new EZData.Property<string>();
    public EZData.Property<string> LevelTextProperty
    {
        get
        {
            return _privateLevelTextProperty;
        }
    }
    public string LevelText
    {
        get
        {
            return LevelTextProperty.GetValue();
        }
        set
        {
            LevelTextProperty.SetValue(value);
        }
    }

    private readonly EZData.Property<string> _privateRadiusTextProperty =
        new EZData.Property<string>();
    public EZData.Property<string> RadiusTextProperty
    {
        get
        {
            return _privateRadiusTextProperty;
        }
    }
    public string RadiusText
    {
        get
        {
            return RadiusTextProperty.GetValue();
        }
        set
        {
            RadiusTextProperty.SetValue(value);
        }
    }

    private readonly EZData.Property<string> _privateRadiusTitleTextProperty =
        new EZData.Property<string>();
    public EZData.Property<string> RadiusTitleTextProperty
    {
        get
        {
            return _privateRadiusTitleTextProperty;
        }
    }
    public string RadiusTitleText
    {
        get
        {
            return RadiusTitleTextProperty.GetValue();
        }
        set
        {
            RadiusTitleTextProperty.SetValue(value);
        }
    }

    private readonly EZData.Property<string> _privateResultTextProperty =
        new EZData.Property<string>();
    public EZData.Property<string> ResultTextProperty
    {
        get
        {
            return _privateResultTextProperty;
        }
    }
    public string ResultText
    {
        get
        {
            return ResultTextProperty.GetValue();
        }
        set
        {
            ResultTextProperty.SetValue(value);
        }
    }

    private readonly EZData.Property<string> _privateResultTitleTextProperty =
        new EZData.Property<string>();
    public EZData.Property<string> ResultTitleTextProperty
    {
        get
        {
            return _privateResultTitleTextProperty;
        }
    }
    public string ResultTitleText
    {
        get
        {
            return ResultTitleTextProperty.GetValue();
        }
        set
        {
            ResultTitleTextProperty.SetValue(value);
        }
    }

    /// <summary>
    /// Controls whether the building type button can be used; CityPhantomChangedHandler writes it.
    /// </summary>
    private readonly EZData.Property<bool> _privateTypeButtonEnabledPropertyProperty =
        new EZData.Property<bool>();
    public EZData.Property<bool> TypeButtonEnabledProperty
    {
        get
        {
            return _privateTypeButtonEnabledPropertyProperty;
        }
    }
    public bool TypeButtonEnabled
    {
        get
        {
            return TypeButtonEnabledProperty.GetValue();
        }
        set
        {
            TypeButtonEnabledProperty.SetValue(value);
        }
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        TypeTitleText = Language.WatchTower_Dialog.BuildingType;
        LevelTitleText = Language.WatchTower_Dialog.BuildingLevel;
        RadiusTitleText = Language.WatchTower_Dialog.RadiusSearch;
        ResultTitleText = Language.WatchTower_Dialog.Found;
        // The count starts as "0" until a caller sets ResultText.
        ResultText = "0";
        UpdateRadiusText();

        CoreBase.Game.BuildingManager.Changed += BuildingChangedHandler;
        CoreBase.Game.CityManager.CityPhantomChanged += CityPhantomChangedHandler;
        // Called once directly so the type button matches the current city before any change event
        // fires.
        CityPhantomChangedHandler();
    }

    public override void Clean()
    {
        base.Clean();
        CoreBase.Game.BuildingManager.Changed -= BuildingChangedHandler;
        CoreBase.Game.CityManager.CityPhantomChanged -= CityPhantomChangedHandler;
    }

    /// <summary>
    /// Any building change, whatever its arguments, recomputes the radius text.
    /// </summary>
    private void BuildingChangedHandler(UpdateTypes v1, int v2, System.Collections.Generic.List<string> v3)
    {
        UpdateRadiusText();
    }

    private void CityPhantomChangedHandler()
    {
        // The type button is disabled only when the current city has a city phantom and its
        // kingdom is the throne kingdom; otherwise it stays enabled.
        bool canChangeCategory = CoreBase.Game.User.CurrentCity.CityPhantom != null
                                   && DataHelper.IsThroneKingdom(CoreBase.Game.User.CurrentCity.KingdomId);
        TypeButtonEnabled = !canChangeCategory;
    }

    private void UpdateRadiusText()
    {
        Data.BuildingData watchTower = DataHelper.GetBuildingByType(
            DictionaryInfo.BuildingType.Watchtower, 0);
        // Precondition: GetBuildingByType returns a building here, because its Level is read
        // without a null check.
        int buildingLevel = watchTower.Level;

        // Level 0 gives a radius of 0. Otherwise the radius comes from Levels indexed by the level
        // itself, so level 3 reads Levels[3].
        int searchRadius = buildingLevel > 0
            ? watchTower.Building.Levels[buildingLevel].SearchRadius
            : 0;

        // The radius number is formatted into the localized League text.
        RadiusText = string.Format(Language.WatchTower_Dialog.League, searchRadius);
    }

    public void LevelClick()
    {
        // Click handlers only pass the click on to listeners, and with none attached nothing
        // happens.
        if (LevelClickEvent != null)
            LevelClickEvent();
    }

    public void LocationClick()
    {
        if (LocationClickEvent != null)
            LocationClickEvent();
    }

    public void SelectLevel(LocationLevelsModel model)
    {
        // The label updates even when nobody listens to the change event.
        LevelText = model.Title;
        if (ChangeLevelsEvent != null)
            ChangeLevelsEvent(model);
    }

    public void SelectLocation(LocationTypesModel model)
    {
        TypeText = model.Title;
        if (ChangeLocationsEvent != null)
            ChangeLocationsEvent(model);
    }
}
