/*
 * Abstract base for the barrack unit description block. It reads the unit id and flags from Data,
 * looks the unit up in the game dictionary, and fills the lock state, description, tier icon and
 * an owned-count line. CreateControls sets fixed display flags and then runs UnitsUpdated. Derived
 * classes supply the image through SetDescriptionImage and may add fields through SetUnitInfo;
 * both are called before the shared fields are filled. PressStart and PressEnd toggle a click
 * effect, and OpenFullScreenImage opens the unit's image when a unit id is present.
 */
using Dictionary = Braredex.Vikings.Server.API.Dictionary;

public abstract class UnitDescriptionBlock : DescriptionBlock
{
    public EZData.Property<string> LabelProperty { get { return _privateLabelProperty; } }

    public string Label
    {
        get { return LabelProperty.GetValue(); }
        set { LabelProperty.SetValue(value); }
    }

    public EZData.Property<string> AdditionalInfoCaptionProperty { get { return _privateAdditionalInfoCaptionProperty; } }

    public string AdditionalInfoCaption
    {
        get { return AdditionalInfoCaptionProperty.GetValue(); }
        set { AdditionalInfoCaptionProperty.SetValue(value); }
    }

    public EZData.Property<string> AdditionalInfoValueProperty { get { return _privateAdditionalInfoValueProperty; } }

    public string AdditionalInfoValue
    {
        get { return AdditionalInfoValueProperty.GetValue(); }
        set { AdditionalInfoValueProperty.SetValue(value); }
    }

    public EZData.Property<bool> ClickEffectEnableProperty { get { return _privateClickEffectEnableProperty; } }

    public bool ClickEffectEnable
    {
        get { return ClickEffectEnableProperty.GetValue(); }
        set { ClickEffectEnableProperty.SetValue(value); }
    }

    public EZData.Property<string> TierIconProperty { get { return _privateTierIconProperty; } }

    public string TierIcon
    {
        get { return TierIconProperty.GetValue(); }
        set { TierIconProperty.SetValue(value); }
    }

    private readonly EZData.Property<string> _privateLabelProperty = new EZData.Property<string>();

    private readonly EZData.Property<string> _privateAdditionalInfoCaptionProperty = new EZData.Property<string>();

    private readonly EZData.Property<string> _privateAdditionalInfoValueProperty = new EZData.Property<string>();

    private readonly EZData.Property<bool> _privateClickEffectEnableProperty = new EZData.Property<bool>();

    private readonly EZData.Property<string> _privateTierIconProperty = new EZData.Property<string>();

    protected UnitDescriptionBlock() : base("BuildingsPanel/Barrack/Unit/BarrackUnitDescription", false)
    {
    }

    protected virtual void SetUnitInfo(DictionaryInfo.Unit unit)
    {
    }

    protected abstract void SetDescriptionImage(DictionaryInfo.Unit unit);

    protected override void CreateControls()
    {
        base.CreateControls();

        IsDecorVisible = false;
        IsUnit = true;
        IsBuilding = false;
        // This is only a starting value. Once a unit is resolved, UnitsUpdated sets it again from
        // the isMyUnit flag.
        AdditionalInfoVisibility = !Data.Get<bool>("onlyInfo");

        UnitsUpdated();
    }

    public virtual void OpenFullScreenImage()
    {
        // Without a unitId entry, nothing opens.
        if (!Data.Contain("unitId"))
            return;

        var unitId = Data.Get<Dictionary.UnitId>("unitId");

        PanelManager.OpenFullScreenImagePanel(Data.CityId, unitId);
    }

    public void PressStart()
    {
        ClickEffectEnable = true;
    }

    public void PressEnd()
    {
        ClickEffectEnable = false;
    }

    protected override void UnitsUpdated()
    {
        base.UnitsUpdated();

        if (!Data.Contain("unitId"))
            return;

        var unitId = Data.Get<Dictionary.UnitId>("unitId");

        // A zero id means no unit, so the block keeps its earlier fields.
        if (unitId == 0)
            return;

        DictionaryInfo.Unit unit;

        if (!CoreBase.Game.Dictionary.Units.TryGetValue(unitId, out unit))
            return;

        SetDescriptionImage(unit);
        SetUnitInfo(unit);

        var problems = DataHelper.GetUpgradeProblems(CoreBase.Game.User.CurrentCityId, unit);
        // The block is locked when the upgrade check lists any unmet requirement. The check uses
        // the user's current city, not Data.CityId.
        IsLock = problems.Requirements.Count > 0;
        Description = DataHelper.GetUnitDescription(unitId);
        // The tier number gives the icon name, so tier 2 becomes tier_2.
        TierIcon = string.Format("tier_{0}", (int)unit.Tier);

        // For units the player does not own, the owned-count line is hidden.
        if (!Data.Get<bool>("isMyUnit"))
        {
            AdditionalInfoVisibility = false;
            return;
        }

        AdditionalInfoVisibility = true;
        long cnt = 0;
        var unitCount = Data.Get<long>("unitCount");
        // A passed count of -1, or the dismissal flag, makes the code read the count held in the
        // city instead. It uses 0 when the city has no entry for this unit.
        if (unitCount != -1 && !Data.Get<bool>("isDismissal"))
            cnt = unitCount;
        else
        {
            Data.UnitData unitData = DataHelper.GetUnitById(unitId, Data.CityId);
            cnt = unitData != null ? unitData.Count : 0;
        }

        // Barrack views add the units of this type that are outside the city, so 50 at home plus
        // 10 away shows 60.
        if (Data.Get<bool>("isBarrack"))
            cnt += DataHelper.GetOutOfCityUnitCount(unitId, Data.CityId);

        AdditionalInfoCaption = Language.Items_Store_Dialog.PlayerHas;
        AdditionalInfoValue = Helper.FormatNumberWithSeparator(cnt);
    }
}
