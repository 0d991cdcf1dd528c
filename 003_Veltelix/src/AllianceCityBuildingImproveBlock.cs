/*
 * Adapts the building improve panel to alliance city buildings. Build and upgrade requests go to
 * the alliance city server API, and costs are shown in both personal and alliance resources.
 * Durations appear as a base time and a competition-reduced time in an
 * AllianceCityImproveButtonsBlock. The constructor creates the buttons block and routes its
 * improve click to the inherited ImproveClick, and CreateControls attaches it after the base
 * controls. The resource and item holders share one lazily created backing control. A resource
 * shortfall and a missing item both open the same alert, which offers to open the clan storage
 * building.
 */
using UnityEngine;
using EZData;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using Data;

public class AllianceCityBuildingImproveBlock : BuildingImproveBlock
{
    private DynamicControl _holderBack;
    private readonly AllianceCityImproveButtonsBlock _buttonsBlock;

    private readonly Property<bool> _privateHasPermissionsProperty = new Property<bool>();
    private readonly Property<int> _privateAlertHeightProperty = new Property<int>(2);

    public AllianceCityBuildingImproveBlock(string prefab = "BuildingsPanel/AllianceCity/Improve/AllianceCityBuildingImproveBlock") : base(prefab)
    {
        // The bonus type given here is the one the buttons block reads when its time-bonus hint is
        // clicked, so it must match the bonus queried in SetImproveTime.
        _buttonsBlock = new AllianceCityImproveButtonsBlock(BonusType.ReductionOfBuildingTimeAllianceCityPer1MinUsePerDay);
        _buttonsBlock.OnImproveClick += ImproveClick;
    }

    public Property<bool> HasPermissionsProperty
    {
        get { return _privateHasPermissionsProperty; }
    }

    public bool HasPermissions
    {
        get { return HasPermissionsProperty.GetValue(); }
        set { HasPermissionsProperty.SetValue(value); }
    }

    public Property<int> AlertHeightProperty
    {
        get { return _privateAlertHeightProperty; }
    }

    public int AlertHeight
    {
        get { return AlertHeightProperty.GetValue(); }
        set { AlertHeightProperty.SetValue(value); }
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        // Added after base.CreateControls, so the buttons block follows whatever controls the base
        // creates.
        AddChild(_buttonsBlock);
    }

    protected override void AddResourceHolder()
    {
        // Whichever holder is added first creates the shared backing control; the second call
        // reuses it.
        CreateHolderBack();
        ResourceHolder.ForAllianceCity = true;
        _holderBack.AddChild(ResourceHolder);
    }

    protected override void AddItemHolder()
    {
        CreateHolderBack();
        ItemsHolder.ForAllianceCity = true;
        _holderBack.AddChild(ItemsHolder);
    }

    private void CreateHolderBack()
    {
        // The null check keeps this idempotent, so both holders land in the same backing control
        // instead of two.
        if (_holderBack == null)
        {
            _holderBack = AddChild(new DynamicControl("BuildingsPanel/AllianceCity/Improve/AllianceCityBuildingImproveHolderBack"));
        }
    }

    protected override bool CheckBuildingTask()
    {
        // Uses the alliance city construction queue rather than the player's own queue.
        return CoreBase.Game.AllianceCityBuildingManager.CheckConstructionsQueue();
    }

    protected override void Build(DictionaryInfo.Building building)
    {
        // The placement comes from the panel Data, so Data must be set before a build is
        // requested.
        CoreBase.Server.AllianceCityBuilding.Build(building.Id, Data.PlacementId, ObtainType.ImproveFinish);
    }

    protected override void Upgrage(BuildingData buildingData)
    {
        CoreBase.Server.AllianceCityBuilding.Upgrade(buildingData.Key, ObtainType.ImproveFinish);
    }

    protected override void OpenResourceBuyPanel(DictionaryInfo.Building building, int level)
    {
        // Alliance resources cannot be bought here, so a shortfall leads to the shared clan
        // storage alert instead.
        OpenResourceProblemsPanel();
    }

    protected override void SetPrices(DictionaryInfo.Building building, int level)
    {
        // The five personal prices are passed unchanged.
        long s = DataHelper.GetUpgradePrice(building, ResourceType.Silver, level);
        long g = DataHelper.GetUpgradePrice(building, ResourceType.Grain, level);
        long b = DataHelper.GetUpgradePrice(building, ResourceType.Beer, level);
        long w = DataHelper.GetUpgradePrice(building, ResourceType.Wood, level);
        long st = DataHelper.GetUpgradePrice(building, ResourceType.Stone, level);

        // Each alliance price is multiplied by its cost bonus factor and truncated toward zero,
        // e.g. 1001 × 0.9 = 900.9 becomes 900.
        long css = (long) (DataHelper.GetUpgradePrice(building, AllianceResourceType.Silver, level) * DataHelper.GetBuildingCostBonus(AllianceResourceType.Silver));
        long csg = (long) (DataHelper.GetUpgradePrice(building, AllianceResourceType.Grain, level) * DataHelper.GetBuildingCostBonus(AllianceResourceType.Grain));
        long csb = (long) (DataHelper.GetUpgradePrice(building, AllianceResourceType.Beer, level) * DataHelper.GetBuildingCostBonus(AllianceResourceType.Beer));
        long csw = (long) (DataHelper.GetUpgradePrice(building, AllianceResourceType.Wood, level) * DataHelper.GetBuildingCostBonus(AllianceResourceType.Wood));
        long csst = (long) (DataHelper.GetUpgradePrice(building, AllianceResourceType.Stone, level) * DataHelper.GetBuildingCostBonus(AllianceResourceType.Stone));

        // Argument order differs between the groups: personal prices go grain, wood, beer, stone,
        // silver, while alliance prices go silver, grain, beer, wood, stone.
        ResourceHolder.SetPrices(g, w, b, st, s, GetAllianceCityPricePrefabName(),
            css, csg, csb, csw, csst);
    }

    /// <summary>
    /// Returns null by default; derived blocks can override it to choose the price prefab.
    /// </summary>
    protected virtual string GetAllianceCityPricePrefabName()
    {
        return null;
    }

    protected override void SetImproveTime(DictionaryInfo.Building building, int level)
    {
        // Both bonuses are percentages that divide the raw duration rather than subtracting from
        // it.
        int durationSeconds = DataHelper.GetUpgradeTime(building, level);
        double baseCompetitionTimeBonus = DataHelper.GetAllianceCityResearchValuesSum(AllianceResearchType.ReducingConstructionTimeAllianceCityResource,
            AllianceResearchType.ReducingConstructionTimeAllianceCityPopulation);

        double bonusTime = 0;
        bonusTime = CoreBase.Game.CompetitionsManager.GetCurrentAndEqualBonusesValue(BonusType.ReductionOfBuildingTimeAllianceCityPer1MinUsePerDay);

        // Base time uses only the research bonus, e.g. 3600 s with a 20% research bonus gives 3600
        // / 1.2 = 3000 s.
        _buttonsBlock.ImproveBaseTime = Helper.SecondsToString(durationSeconds / (1 + (baseCompetitionTimeBonus * 0.01)), " ");
        // The hint is enabled only when a positive competition bonus is active.
        _buttonsBlock.TimeBonusEnabled = bonusTime > 0;
        // The competition percentage is added to the research percentage, e.g. 20 + 30 gives 3600
        // / 1.5 = 2400 s.
        _buttonsBlock.ImproveTime = Helper.SecondsToString(durationSeconds /
                                                           (1 + (baseCompetitionTimeBonus + bonusTime)*0.01), " ");
    }

    protected override void BuildingsUpdated()
    {
        base.BuildingsUpdated();
        // Stops after the base update when there is no data, no parent panel, or the panel is
        // being cleaned.
        if (Data == null || ParentPanel == null || ParentPanel.IsCleaning)
            return;

        var buildingData = Data.Get<BuildingData>("buildingData");
        // Missing building data counts as level 0, meaning not yet built, which selects the Build
        // label and construction-time caption.
        int level = buildingData == null ? 0 : buildingData.Level;

        _buttonsBlock.ImproveButtonText = level == 0 ? Language.Common.Build : Language.Common.Improve;
        _buttonsBlock.ImproveTimeDescription = level == 0 ? Language.ClanCity.ConstructionTime : Language.ClanCity.UpgradeTime;
        _buttonsBlock.AlertText = Language.ClanCity.OnlyChiefAndSubchiefCanBuild;
    }

    protected override void UpdateCompetitionBonus()
    {
        // Competition bonus changes are ignored until the controls exist.
        if (IsCreated)
        {
            BuildingsUpdated();
        }
    }

    /// <summary>
    /// Returns the first item price the alliance city cannot cover, or null if there is none. An
    /// itemId of -1 checks every item; any other value checks only that item.
    /// </summary>
    protected override DictionaryInfo.ItemPrice GetItemProblem(DictionaryInfo.Building building, int level, int itemId = -1)
    {
        DictionaryInfo.Obtains obtains = DataHelper.GetUpgradeObtains(building, level);
        if (obtains != null && obtains.Virtual.Prices.Count > 0)
        {
            var prices = obtains.Virtual.Prices;
            for (int i = 0; i < prices.Count; i++)
            {
                // Only item-type prices matter; resource prices are handled by SetPrices.
                if (prices[i].Type != PriceType.Item)
                    continue;

                var item = prices[i] as DictionaryInfo.ItemPrice;
                if (item == null || (itemId > -1 && item.ItemId != itemId))
                    continue;

                ItemData data = DataHelper.GetAllianceCityItem(item.ItemId);
                // An item the alliance city lacks entirely counts as a shortfall, just like
                // holding fewer than Value.
                if (data == null || item.Value > data.Count)
                    return item;
            }
        }

        return null;
    }

    protected override void OpenRequirementItemShop(DictionaryInfo.ItemPrice itemProblem)
    {
        OpenResourceProblemsPanel();
    }

    private void OpenResourceProblemsPanel()
    {
        string attention = Language.Message.Attention;
        string message = Language.ClanCity.NotEnoughResourcesToConstructInClanCity;
        // Yes closes this panel first, then opens the clan storage at page 1, but only if that
        // building exists as AllianceCityBuildingData; No only goes back.
        System.Action yes = () =>
        {
            PanelManager.Back();
            if (DataHelper.GetBuildingByType(AllianceBuildingType.ClanStorage) is AllianceCityBuildingData storage)
                PanelManager.OpenBuildingPanel(storage, 1);
        };
        System.Action no = PanelManager.Back;

        PanelManager.OpenAlertDialog(attention, message, yes, null, no);
    }
}
