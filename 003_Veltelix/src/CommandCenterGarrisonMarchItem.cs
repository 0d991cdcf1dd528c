/*
 * Shows one scroll row for a garrison march. On construction it fills bindable properties with the
 * level, the action text, the unit label and a location name chosen by location kind.
 * MarchInfoBase calls UpdateTime and UpdateData to refresh the row. UpdateTime converts remaining
 * time into a progress bar, a collected amount out of MiningCapacity, and a shield fill for the
 * protect-resources boost. A click on details is passed to the Clicked handler set by the owning
 * tab. The row cleans itself when its march is removed or leaves the garrison direction.
 */
using System;
using EZData;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using Color = UnityEngine.Color;
using Math = System.Math;
using Data;

public class CommandCenterGarrisonMarchItem : MarchInfoBase
{
    /// <summary>
    /// A plain delegate field rather than an event. The owner appends to it with +=, and
    /// DetailsClick checks it for null.
    /// </summary>
    public ParameterHandler<MarchBaseData> Clicked;

    /// <summary>
    /// Each private Property pairs with a public Property getter and a typed wrapper that reads and
    /// writes through GetValue and SetValue.
    /// </summary>
    private readonly EZData.Property<int> _privateLocationLevelProperty = new EZData.Property<int>();
    private readonly EZData.Property<string> _privateActionNameProperty = new EZData.Property<string>();
    private readonly EZData.Property<string> _privateUnitCountProperty = new EZData.Property<string>();
    private readonly EZData.Property<string> _privateUnitCountLabelProperty = new EZData.Property<string>();
    private readonly EZData.Property<bool> _privateClickEffectEnableProperty = new EZData.Property<bool>();
    private readonly EZData.Property<bool> _privateIsLevelVisibleProperty = new EZData.Property<bool>();
    private readonly EZData.Property<bool> _privateIsProtectedMiningProperty = new EZData.Property<bool>();
    private readonly EZData.Property<string> _privateLocationNameProperty = new EZData.Property<string>();

    public CommandCenterGarrisonMarchItem(MarchBaseData march) : base(march, "BuildingsPanel/CommandCenter/Garrisons/MarchItem")
    {
        _helper.LocationNameColor = string.Empty;

        
        LocationLevel = march.Location.Level;
        ActionName = Language.Locations_Dialog.ResourceProductionInProgress;

        UnitCountLabel = Language.CommandCenter_Dialog.NumberOfForces;

        // A monster resource location of kind Monster uses the lair text, and a boss monster
        // resource location uses the boss lair text. Any other location uses the localized name
        // indexed by its type cast to int.
        if (DataHelper.IsMonsterResourceLocation(MarchBase.Location.Type)
            && MarchBase.Location.LocationKind == LocationKind.Monster)
        {
            LocationName = Language.Advisor.LairInvaderAdvisor_Navigator;
        }
        else if (DataHelper.IsBossMonsterResourceLocation(March.Location))
        {
            LocationName = Language.BossesMonster.UberInvadersLair_Navigator;            
        }
        else
        {
            LocationName = Language.Locations.Name[(int)MarchBase.Location.Type].Value;
        }
        // The level is hidden only for boss monster locations.
        IsLevelVisible = !DataHelper.IsBossMonsterResourceLocation(March.Location);
    }

    public EZData.Property<int> LocationLevelProperty { get { return _privateLocationLevelProperty; } }
    public int LocationLevel
    {
        get { return LocationLevelProperty.GetValue(); }
        set { LocationLevelProperty.SetValue(value); }
    }

    public EZData.Property<string> ActionNameProperty { get { return _privateActionNameProperty; } }
    public string ActionName
    {
        get { return ActionNameProperty.GetValue(); }
        set { ActionNameProperty.SetValue(value); }
    }

    public EZData.Property<string> UnitCountProperty { get { return _privateUnitCountProperty; } }
    public string UnitCount
    {
        get { return UnitCountProperty.GetValue(); }
        set { UnitCountProperty.SetValue(value); }
    }

    public EZData.Property<string> UnitCountLabelProperty { get { return _privateUnitCountLabelProperty; } }
    public string UnitCountLabel
    {
        get { return UnitCountLabelProperty.GetValue(); }
        set { UnitCountLabelProperty.SetValue(value); }
    }

    public EZData.Property<bool> ClickEffectEnableProperty { get { return _privateClickEffectEnableProperty; } }
    public bool ClickEffectEnable
    {
        get { return ClickEffectEnableProperty.GetValue(); }
        set { ClickEffectEnableProperty.SetValue(value); }
    }

    public EZData.Property<bool> IsLevelVisibleProperty { get { return _privateIsLevelVisibleProperty; } }
    public bool IsLevelVisible
    {
        get { return IsLevelVisibleProperty.GetValue(); }
        set { IsLevelVisibleProperty.SetValue(value); }
    }

    public EZData.Property<bool> IsProtectedMiningProperty { get { return _privateIsProtectedMiningProperty; } }
    public bool IsProtectedMining
    {
        get { return IsProtectedMiningProperty.GetValue(); }
        set { IsProtectedMiningProperty.SetValue(value); }
    }

    public EZData.Property<string> LocationNameProperty { get { return _privateLocationNameProperty; } }
    public string LocationName
    {
        get { return LocationNameProperty.GetValue(); }
        set { LocationNameProperty.SetValue(value); }
    }

    /// <summary>
    /// PressStart and PressEnd turn the click effect on and off for the length of a press.
    /// </summary>
    public void PressStart()
    {
        ClickEffectEnable = true;        
    }

    public void PressEnd()
    {
        ClickEffectEnable = false;
    }

    public void DetailsClick()
    {
        if (Clicked != null) Clicked(MarchBase);        
    }

    public void LocationClick()
    {
        CoreBase.Game.KingdomManager.NavigateToLocation(MarchBase.Location.Point);
    }

    /// <summary>
    /// When the march is removed, or an Update shows it no longer in the Garrison direction, the
    /// row cleans itself. It returns without calling base, so nothing refreshes a cleaned row.
    /// </summary>
    protected override void MarchChanged(UpdateTypes type, int cityId, string key)
    {
        if (type == UpdateTypes.Remove || (type == UpdateTypes.Update && March.Direction != MarchDirection.Garrison))
        {
            Clean();
            return;
        }
        base.MarchChanged(type, cityId, key);
    }

    /// <summary>
    /// ProgressValue is the elapsed fraction of TotalTime. The amount label floors ProgressValue
    /// times MiningCapacity. Example: 0.75 with a capacity of 8000 shows 6000 over 8000.
    /// </summary>
    protected override void UpdateTime()
    {
        ProgressValue = 1f - MarchBase.RemainingTime / MarchBase.TotalTime;
        ProgressString = string.Format("{0}/{1}",Helper.FormatNumberWithSeparator((double)(int)Math.Floor(ProgressValue * March.MiningCapacity), ",", false),Helper.FormatNumberWithSeparator((double)March.MiningCapacity, ",", false));

        // The protected-mining flag needs both the Garrison direction and the boost. The shield
        // fill below needs only the boost.
        IsProtectedMining = March.Direction == MarchDirection.Garrison && Helper.HasBoost(March.Boosts, BoostType.ProtectResources);

        if(March != null && Helper.HasBoost(March.Boosts, BoostType.ProtectResources))
        {
            // Remaining minus the boost's remaining time is what will be left when the boost ends.
            // The shield therefore fills to the progress point at which protection expires.
            ShieldValue = 1f - (MarchBase.RemainingTime - March.Boosts[BoostType.ProtectResources].RemainingTime) / MarchBase.TotalTime;
        }
        else
        {
            ShieldValue = 0f;
        }
        
    }

    /// <summary>
    /// UnitCount is set before base.UpdateData runs.
    /// </summary>
    protected override void UpdateData()
    {
        UnitCount = Helper.FormatNumberWithSeparator((double) MarchBase.SurvivedUnitCount, ",", false);
        base.UpdateData();
    }
}
