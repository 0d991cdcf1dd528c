/*
 * Adapts the research improve panel to alliance city research. Level, costs, conditions and the
 * learn request all go through the alliance research type taken from Data. It reuses
 * AllianceCityImproveButtonsBlock and the shared holder background the same way the building
 * variant does. Times combine research and college bonuses with the competition bonus. Any running
 * alliance research blocks a new one. A resource or item shortfall leads to one alert offering the
 * clan storage.
 */
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using Data;

public class AllianceCityResearchImproveBlock : ResearchImproveBlock
{
    private DynamicControl _holderBack;
    private readonly AllianceCityImproveButtonsBlock _buttonsBlock;
    private AllianceResearchType _allianceResearchType;

    public AllianceCityResearchImproveBlock(string prefab = "BuildingsPanel/AllianceCity/Improve/AllianceCityBuildingImproveBlock") : base(prefab)
    {
        // Built with the research-time bonus type so the hint matches the bonus used in
        // SetImproveTime.
        _buttonsBlock = new AllianceCityImproveButtonsBlock(BonusType.ReductionOfResearchTimeAllianceCityPer1MinUsePerDay);
        _buttonsBlock.OnImproveClick += ImproveClick;
    }

    protected override void OpenRequirementItemShop(DictionaryInfo.ItemPrice itemProblem)
    {
        OpenResourceHandler();
    }

    protected override void CreateControls()
    {
        // Stored before base.CreateControls so any override the base calls during creation already
        // sees the research type.
        _allianceResearchType = Data.AllianceResearchType;
        base.CreateControls();

        // Called explicitly here; if there is no items holder, only the backing control is
        // created.
        AddItemHolder();
        AddChild(_buttonsBlock);
    }

    protected override void AddResourceHolder()
    {
        CreateHolderBack();
        // Flagged before being added, like the building variant's holders.
        PriceHolder.ForAllianceCity = true;
        _holderBack.AddChild(PriceHolder);
    }

    protected override void AddItemHolder()
    {
        CreateHolderBack();
        if (ItemsHolder != null)
        {
            ItemsHolder.ForAllianceCity = true;
            _holderBack.AddChild(ItemsHolder);
        }
        
    }

    private void CreateHolderBack()
    {
        if (_holderBack == null)
        {
            _holderBack = AddChild(new DynamicControl("BuildingsPanel/AllianceCity/Improve/AllianceCityBuildingImproveHolderBack"));
        }
    }

    protected override int GetCurrentResearchLevel()
    {
        // Level, obtains and problems all come from alliance data keyed by the stored research
        // type, not from player research.
        return DataHelper.GetAllianceCityResearchLevel(_allianceResearchType);
    }

    protected override DictionaryInfo.Obtains GetUpgradeObtains(int level)
    {
        return DataHelper.GetUpgradeObtains(_allianceResearchType, level);
    }

    protected override DictionaryInfo.Condition GetUpgradeProblems(int level)
    {
        return DataHelper.GetUpgradeProblems(_allianceResearchType, level);
    }

    protected override void UpdateCompetitionBonus()
    {
        // Competition bonus changes are ignored until the controls exist.
        if (IsCreated)
        {
            UpdateView();
        }
    }

    protected override bool CheckQueue()
    {
        // Any alliance research in the queue blocks a new one, even of another type; the user sees
        // the in-process dialog instead.
        if (CoreBase.Game.User.AllianceCity.ExplorationsQueue.Count > 0)
        {
            PanelManager.OpenInProcessDialog(new AllianceCityResearchInProcessData());
            return false;
        }
        return true;
    }

    protected override void Learn(ObtainType obtainType)
    {
        CoreBase.Server.AllianceResearch.Learn(_allianceResearchType, obtainType);
    }

    protected override void OpenResourceHandler()
    {
        string attention = Language.Message.Attention;
        string message = Language.Message.NotEnoughResourcesUpgradeKnowledgeReplenishStronghold;
        // Yes goes back, then opens the clan storage at page 1 if that building exists; No only
        // goes back.
        System.Action yes = () =>
        {
            PanelManager.Back();
            var storageBuilding = DataHelper.GetBuildingByType(AllianceBuildingType.ClanStorage);
            if (storageBuilding != null)
                PanelManager.OpenBuildingPanel(storageBuilding, 1);
        };
        System.Action no = PanelManager.Back;
        // Unlike the building variant, this passes explicit Yes and No labels.
        PanelManager.OpenAlertDialog(attention, message, yes, Language.Common.Yes, no, Language.Common.Noo);
    }

    /// <summary>
    /// Items and resources share the same alert, so itemId is not used.
    /// </summary>
    protected override void OpenItemHandler(int itemId)
    {
        OpenResourceHandler();
    }

    protected override ResearchData FindResearchQueueByType()
    {
        return AllianceResearchManager.FindExplorationQueueByType(_allianceResearchType);
    }

    protected override void SetPriceHolder(int level)
    {
        // Personal prices are passed as they are; alliance prices below are scaled by the research
        // cost bonus and truncated toward zero.
        long s = DataHelper.GetUpgradePrice(_allianceResearchType, level, ResourceType.Silver);
        long g = DataHelper.GetUpgradePrice(_allianceResearchType, level, ResourceType.Grain);
        long b = DataHelper.GetUpgradePrice(_allianceResearchType, level, ResourceType.Beer);
        long w = DataHelper.GetUpgradePrice(_allianceResearchType, level, ResourceType.Wood);
        long st = DataHelper.GetUpgradePrice(_allianceResearchType, level, ResourceType.Stone);

        long css = (long)(DataHelper.GetUpgradePrice(_allianceResearchType, level, AllianceResourceType.Silver) * DataHelper.GetResearchCostBonus(AllianceResourceType.Silver));
        long csg = (long)(DataHelper.GetUpgradePrice(_allianceResearchType, level, AllianceResourceType.Grain) * DataHelper.GetResearchCostBonus(AllianceResourceType.Grain));
        long csb = (long)(DataHelper.GetUpgradePrice(_allianceResearchType, level, AllianceResourceType.Beer) * DataHelper.GetResearchCostBonus(AllianceResourceType.Beer));
        long csw = (long)(DataHelper.GetUpgradePrice(_allianceResearchType, level, AllianceResourceType.Wood) * DataHelper.GetResearchCostBonus(AllianceResourceType.Wood));
        long csst = (long)(DataHelper.GetUpgradePrice(_allianceResearchType, level, AllianceResourceType.Stone) * DataHelper.GetResearchCostBonus(AllianceResourceType.Stone));

        // Same argument order as the building variant: personal grain, wood, beer, stone, silver,
        // then alliance silver, grain, beer, wood, stone.
        PriceHolder.SetPrices(g, w, b, st, s, GetAllianceCityPricePrefabName(),
            css, csg, csb, csw, csst);
    }

    protected virtual string GetAllianceCityPricePrefabName()
    {
        return null;
    }

    protected override void SetImproveTime(int level)
    {
        int improveTime = DataHelper.GetUpgradeTime(_allianceResearchType, level);

        // The research bonuses and the college building bonus are added as percentages before
        // dividing.
        double baseBonus = DataHelper.GetAllianceCityResearchValuesSum(AllianceResearchType.ReducingResearchTimeAllianceCityResource, 
            AllianceResearchType.ReducingResearchTimeAllianceCityPopulation);

        baseBonus += DataHelper.GetBuildingBonus(AllianceBuildingType.AllianceCollege,
            DictionaryInfo.BuildingBonusType.AllianceCityCollegeResearchSpeed);

        double bonusTime = 0;
        bonusTime = CoreBase.Game.CompetitionsManager.GetCurrentAndEqualBonusesValue(BonusType.ReductionOfResearchTimeAllianceCityPer1MinUsePerDay);

        // E.g. 7200 s with 10% research plus 15% college gives 7200 / 1.25 = 5760 s.
        _buttonsBlock.ImproveBaseTime = Helper.SecondsToString(improveTime/(1 + (baseBonus * 0.01)), " ");
        _buttonsBlock.TimeBonusEnabled = bonusTime > 0;
        // Adding a 35% competition bonus makes 60% in total, so 7200 / 1.6 = 4500 s.
        _buttonsBlock.ImproveTime = Helper.SecondsToString(improveTime/(1 + ((baseBonus + bonusTime)*0.01)), " ");
    }

    protected override void UpdateView()
    {
        base.UpdateView();
        // These labels are fixed for research and are set after the base update so it cannot
        // overwrite them.
        _buttonsBlock.ImproveButtonText = Language.Common.Explore;
        _buttonsBlock.ImproveTimeDescription = Language.ClanCity.UpgradeTime;
        _buttonsBlock.AlertText = Language.ClanCity.OnlyChiefEldersCanUpgradeKnowledge;
    }
}
