/// <summary>
/// Info tile that shows a bonus text and a level text for one level band of the watchtower building
/// in the current city. Its enabled, selected and info-layer flags are recalculated from the
/// watchtower's level whenever the building manager reports a building or queue change. It
/// subscribes in the constructor and unsubscribes in Clean. Each public flag or text is a plain
/// wrapper over an EZData property that the layout binds to.
/// </summary>
public class SentinelBuildingInfoTile : DynamicControl
{
    /// <summary>
    /// Backing observable properties, exposed through the *Property getters so the
    /// "SentinelBuildingInfo/SentinelInfoTile" layout can bind to them.
    /// </summary>
    private EZData.Property<bool> _privateEnabledProperty = new EZData.Property<bool>();
    private EZData.Property<bool> _privateSelectedProperty = new EZData.Property<bool>();
    private EZData.Property<string> _privateBonusTextProperty = new EZData.Property<string>();
    private EZData.Property<string> _privateLevelTextProperty = new EZData.Property<string>();
    private EZData.Property<bool> _privateInfoLayerVisibleProperty = new EZData.Property<bool>();
    
    /// <summary>
    /// Inclusive bounds of the watchtower level band this tile represents.
    /// </summary>
    private readonly int _minLevel;
    private readonly int _maxLevel;

    public SentinelBuildingInfoTile(string bonus, string level, int minLevel, int maxLevel): base("SentinelBuildingInfo/SentinelInfoTile")
    {
        _minLevel = minLevel;
        _maxLevel = maxLevel;
        
        BonusText = bonus;
        LevelText = level;

        // State is computed once before subscribing, so the tile is correct even if no change
        // event follows.
        UpdateItem();

        CoreBase.Game.BuildingManager.Changed += this.BuildingChanged;
        CoreBase.Game.BuildingManager.QueueChanged += this.BuildingChanged;
    }

    public EZData.Property<bool> EnabledProperty { get { return _privateEnabledProperty; } }

    [EZData.OmitDataDependent]
    public bool Enabled
    {
        get { return this.EnabledProperty.GetValue(); }
        set { this.EnabledProperty.SetValue(value); }
    }

    public EZData.Property<bool> SelectedProperty { get { return _privateSelectedProperty; } }

    [EZData.OmitDataDependent]
    public bool Selected
    {
        get { return this.SelectedProperty.GetValue(); }
        set { this.SelectedProperty.SetValue(value); }
    }

    public EZData.Property<string> BonusTextProperty { get { return _privateBonusTextProperty; } }

    [EZData.OmitDataDependent]
    public string BonusText
    {
        get { return this.BonusTextProperty.GetValue(); }
        set { this.BonusTextProperty.SetValue(value); }
    }

    public EZData.Property<string> LevelTextProperty { get { return _privateLevelTextProperty; } }

    [EZData.OmitDataDependent]
    public string LevelText
    {
        get { return this.LevelTextProperty.GetValue(); }
        set { this.LevelTextProperty.SetValue(value); }
    }

    public EZData.Property<bool> InfoLayerVisibleProperty { get { return _privateInfoLayerVisibleProperty; } }

    [EZData.OmitDataDependent]
    public bool InfoLayerVisible
    {
        get { return this.InfoLayerVisibleProperty.GetValue(); }
        set { this.InfoLayerVisibleProperty.SetValue(value); }
    }

    public override void Clean()
    {
        base.Clean();

        CoreBase.Game.BuildingManager.Changed -= this.BuildingChanged;
        CoreBase.Game.BuildingManager.QueueChanged -= this.BuildingChanged;
    }

    /// <summary>
    /// The event arguments are ignored; any building or queue change triggers a full recalculation.
    /// </summary>
    private void BuildingChanged(UpdateTypes v1, int v2, System.Collections.Generic.List<string> v3)
    {
        UpdateItem();
    }

    private void UpdateItem()
    {
        // Looks up the watchtower of the user's current city, which the range checks below require
        // to be non-null.
        var sentinelBuilding = DataHelper.GetBuildingByType(DictionaryInfo.BuildingType.Watchtower, CoreBase.Game.User.CurrentCityId);

        // Example with band 3..5: level 7 is enabled but not selected, level 4 is enabled and
        // selected, and level 2 is neither.
        if (sentinelBuilding.Level > this._maxLevel)
        {
            Enabled = true;
            Selected = false;
        }
        else if (sentinelBuilding.Level >= this._minLevel && sentinelBuilding.Level <= this._maxLevel)
        {
            Enabled = true;
            Selected = true;
        }
        else
        {
            Enabled = false;
            Selected = false;
        }

        // The info layer is visible for both passed and current bands and hidden for bands not yet
        // reached.
        InfoLayerVisible = Enabled;
    }
}
