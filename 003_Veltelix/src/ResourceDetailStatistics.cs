/*
 * Builds a scrollable statistics panel for one resource of the current player city, selected by
 * the public ResourceType field. FillStatistics calls the group builders in a fixed order. Most
 * groups create a head with a placeholder value, add rows through UserCityStatisticHelper while
 * threading a running total through its calls, and then overwrite the head with that total. The
 * data comes from the city's live resource values, building bonuses, research, hero skills, items,
 * effects, dignities and the per-resource statistic counters named in the static tables. The
 * static switch mappers translate the ResourceType into the matching building, bonus, boost, skill
 * and character enum members, falling back to an Undefined or Unknown member, or an empty string,
 * for any other type.
 */
using UnityEngine;
using System.Collections.Generic;

using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;

using Assets.Core.Scripts.Helpers;
using Assets.Core.Scripts.NGUIScripts.Dynamic.Controls.BuildingPanel.Castle.Statistics;


/// <summary>
/// Scroll, Data, CreateGroup, AddSeparator and CheckVisibility are used but not declared here, so
/// they come from the StatisticDetails base. Two mapping methods and CreateResourceGroup are
/// virtual hooks.
/// </summary>
public class ResourceDetailStatistics : StatisticDetails<UserCityStatisticHelper>
{
    /// <summary>
    /// This must be one of Food, Wood, Stone, Metal or Silver before FillStatistics runs. The
    /// static tables are read with the Dictionary indexer, which throws KeyNotFoundException for
    /// any key they lack.
    /// </summary>
    public ResourceType ResourceType;

    /// <summary>
    /// The base fill runs first. Each group is then created in the order of the calls below, so
    /// reordering them changes the order in which the groups are built.
    /// </summary>
    public override void FillStatistics(UserCityStatisticHelper helper)
    {
        base.FillStatistics(helper);

        this.CreateCommonResouresGroup(helper);
        this.CreateCapacityResourcesGroup(helper);
        this.CreateBoostStatistics(helper);
        // Two groups exist only for Food: the consumption reduction, placed right after the
        // boosts, and the per-unit upkeep list, placed after the buildings.
        if (this.ResourceType == ResourceType.Food)
            this.CreateUsageReduceStatistics(helper);
        this.CreateBuildingsStatistics(helper);

        if (this.ResourceType == ResourceType.Food)
            this.CreateUnitsStatistics(helper);

        this.CreateResourcesProduction(helper);
        this.CreateResourcesUsed(helper);

        // The spacer, the visibility check and Scroll.Update come after every group, so they act
        // on the finished list of children.
        this.Scroll.AddChild<VBorderSpacingControl>(new VBorderSpacingControl(3));

        this.CheckVisibility();
        Scroll.Update();
    }

    public override string GetCaption()
    {
        return ResourcesHelper.GetTitleText(ResourceType);
    }

    /// <summary>
    /// Shows the hourly gain as a standalone head added straight to Scroll, then a group with stock
    /// and storage capacity. For Food it first splits the hourly figure into a gross row and an
    /// army row. With GainHour 500 and UnitsGainHour 200, the rows read 700 and -200.
    /// </summary>
    protected virtual void CreateCommonResouresGroup(UserCityStatisticHelper helper)
    {
        ValueInfo valueInfo = ValueInfo.SimplePositive;
        int gainHour = CoreBase.Game.User.CurrentCity.Resources[this.ResourceType].GainHour;

        this.CreateResourceHead(Language.Stronghold_Statistics_AnyResourse_Screen.ProductionPerHourStatistics, gainHour, valueInfo);
        var group = this.CreateResourceGroup();

        if (this.ResourceType == ResourceType.Food)
        {
            int unitsGainHour = CoreBase.Game.User.CurrentCity.Resources[this.ResourceType].UnitsGainHour;
            // The sum is taken as a double so it matches the double parameter of CreateValue.
            double development = System.Math.Round(gainHour + (double)unitsGainHour);
            helper.CreateValue(group, Language.Stronghold_Statistics_AnyResourse_Screen.ProductionPerHour, development, valueInfo);
            AddSeparator(group);
            helper.CreateValue(group, Language.Stronghold_Statistics_AnyResourse_Screen.ConsumptionOfFoodByArmy, -unitsGainHour, valueInfo);
            AddSeparator(group);
        }

        // The stock is floored before display, so 1234.9 in stock is shown as 1234.
        helper.CreateValue(group, Language.Stronghold_Statistics_AnyResourse_Screen.InStock, System.Math.Floor(CoreBase.Game.User.CurrentCity.Resources[this.ResourceType].Value), valueInfo);

        // This reads the storage-type bonus (the ResourceCapacity* member) for the city in
        // Data.CityId. The capacity row and its separator appear only when the bonus is above
        // zero.
        double capacity = DataHelper.GetBuildingBonusType(this.Data.CityId, DictionaryInfo.BuildingType.Storage, GetBuildingBonusTypeResourceCapacity(this.ResourceType));
        if(capacity > 0)
        {
            AddSeparator(group);
            // The hero synergy value is treated as a percent. A capacity of 10000 with a value of
            // 15 becomes 10000 * 1.15 = 11500.
            capacity *= 1 + DataHelper.GetHeroBonusValue(HeroSkillsType.ResourceCapacitySynergy)*0.01;
            // The caption joins the localized capacity label and the Storage building's name with
            // a colon.
            helper.CreateValue(group, string.Format("{0}: {1}", Language.Stronghold_Statistics_AnyResourse_Screen.Capacity, DataHelper.GetBuildingName(DataHelper.GetBuildingInfo(DictionaryInfo.BuildingType.Storage, CityType.Player))), capacity, valueInfo); 
        }
    }

    /// <summary>
    /// Builds the capacity group for the resource's own production building. The base is the
    /// client-settings base capacity plus that building's *Capacity bonus. The research rows then
    /// add percents, and the head shows base * (1 + percent / 100). For example, a base of 20000
    /// with researches of 10 and 5 gives 20000 * 1.15 = 23000.
    /// </summary>
    protected void CreateCapacityResourcesGroup(UserCityStatisticHelper helper)
    {
        DetailTownStatisticsGroup group = this.CreateGroup();
        var value = 0.0;
        ValueInfo valueInfo = ValueInfo.SimplePositive;
        ValueInfo valueInfo1 = ValueInfo.PersentPositiveWithSign;

        // The head is created with 0 as a placeholder, because the total is only known after all
        // research rows are added.
        var head = helper.CreateHead(group, this.GetResourceCapacityHeader(this.ResourceType), 0);

        double baseValue = CoreBase.Game.Dictionary.ClientSettings.GetResourceBaseCapacity(ResourceType) + DataHelper.GetBuildingBonusType(this.Data.CityId, GetBuildingTypeResources(ResourceType), GetBuildingBonusTypeCapacity(ResourceType));
        helper.CreateValue(group, Language.Stronghold_Statistics_Power_Screen.Buildings, baseValue, valueInfo);

        // Each AddResearchValue call receives the running percent total and its return value
        // replaces that total. Losing an assignment would drop that research from the head while
        // its row still shows.
        foreach (ResearchType researchType in ResourceDetailStatistics.CapacityResearches[ResourceType])
            value = helper.AddResearchValue(researchType, group, valueInfo1, value);

        head.Value = helper.FormatValue(baseValue * (1 + value * 0.01), valueInfo);
    }

    private string GetResourceCapacityHeader(ResourceType resourceType)
    {
        switch (resourceType)
        {
            case ResourceType.Food:
            { 
                return Language.NewStrongholdStatistics.CapacityFarm;
            }
            case ResourceType.Metal:
                return Language.NewStrongholdStatistics.CapacityMine;
            case ResourceType.Stone:
                return Language.NewStrongholdStatistics.CapacityStone;
            case ResourceType.Wood:
                return Language.NewStrongholdStatistics.CapacityLumberMill;
            case ResourceType.Silver:
                return Language.NewStrongholdStatistics.CapacityManor;
        }
        return string.Format("@{0}@", resourceType);
    }

    /// <summary>
    /// Sums every percent boost to this resource's production into one head. The sources are
    /// research, vassalage research, hero skills, armor, effects, items, city skins, dignities, VIP
    /// and alliance city. Every Add call threads the same running total, so the head equals the sum
    /// of the rows it adds.
    /// </summary>
    protected void CreateBoostStatistics(UserCityStatisticHelper helper)
    {
        DetailTownStatisticsGroup group = this.CreateGroup();
        var value = 0.0;
        ValueInfo valueInfo = ValueInfo.PersentPositiveWithSign;
        var head = helper.CreateHead(
            group,
            this.ResourceType == ResourceType.Food ? Language.NewStrongholdStatistics.IncreasedFoodProduction : Language.Stronghold_Statistics_AnyResourse_Screen.Bonuses
            );

        // Two production researches per resource come from ProductionResearchTypes, in table
        // order.
        foreach (var researchType in ProductionResearchTypes[ResourceType])
        {
            value = helper.AddResearchValue(researchType, group, valueInfo, value);
        }
        value = helper.AddResearchValue(ResearchType.ProductionIncreaseFromVasallage, group, valueInfo, value);
        value = helper.AddHeroSkillValues(GetHeroSkillsType(ResourceType), group, valueInfo, value);
        value = helper.AddHeroSkillValues(HeroSkillsType.ResourceProductionLessThreeHoursSynergy, group, valueInfo, value);
        value = helper.AddArmorValues(GetCharacterType(ResourceType), group, valueInfo, value);

        // The filter also admits effects whose ResourceType is Unknown, so such effects count
        // toward every resource.
        value = helper.AddEffectsValues<DictionaryInfo.ResourceEffect>(EffectBonusType.Production,
            e => e.ResourceType == ResourceType || e.ResourceType == ResourceType.Unknown,
            group, valueInfo, value, true, StatisicEffectCategories.All);
        
        value = helper.AddItemValue(GetBoostType(ResourceType), group, valueInfo, value);
        value = helper.AddItemValue(BoostType.TotalIncreaseCityResourceProduction, group, valueInfo, value);

        value = helper.AddCitySkinValue(GetCitySkinBoostType(ResourceType), group, valueInfo, value);
        value = helper.AddCitySkinValue(BoostType.CitySkinsTotalResourceBoosts, group, valueInfo, value);

        value = helper.AddDignityValue(BoostType.AddToResourceOutputNotArmyCasteDignity, group, valueInfo, value);
        value = helper.AddDignityValue(BoostType.AddToAllResourcesOutputArmyCasteDignity, group, valueInfo, value, false);
        // Food alone also counts the army food consumption dignity in its production boost.
        if (ResourceType == ResourceType.Food)
            value = helper.AddDignityValue(BoostType.AddToResourceArmyFoodConsumptionArmyCasteDignity, group, valueInfo, value, false);

        // Silver alone adds the army-caste output dignity and the undead-race dignity on top of
        // the common ones.
        if (this.ResourceType == ResourceType.Silver)
        {
            value = helper.AddDignityValue(BoostType.AddToResourceOutputArmyCasteDignity, group, valueInfo, value);
            value = helper.AddDignityValue(BoostType.AddToResourceOutputUndeadsRaceDignity, group, valueInfo, value, false);
        }

        value = helper.AddVipValue(GetBoostTypeVip(ResourceType), group, valueInfo, value);

        value = helper.AddAllianceCityValue(BoostType.AllianceCityResourceProductionByMarketplaceAndRank, group, valueInfo, value);

        // The head value is set before CheckForAdvice runs, which receives both the group and the
        // head.
        head.Value = helper.FormatValue(value, valueInfo);
        helper.CheckForAdvice(group, head);
    }

    /// <summary>
    /// Sums the percent reductions of army food consumption using the negative-with-sign format.
    /// FillStatistics calls this only for Food. The item row is unconditional, while the hero and
    /// VIP rows also check for Food themselves.
    /// </summary>
    protected void CreateUsageReduceStatistics(UserCityStatisticHelper helper)
    {
        DetailTownStatisticsGroup group = this.CreateGroup();
        var value = 0.0;
        ValueInfo valueInfo = ValueInfo.PersentNegativeWithSign;
        var head = helper.CreateHead(
            group,
            Language.NewStrongholdStatistics.DecreasedFoodConsumption
            );

        value = helper.AddItemValue(BoostType.ResourceArmyFoodConsumption, group, valueInfo, value, false);

        if (this.ResourceType == ResourceType.Food)
            value = helper.AddHeroSkillValues(HeroSkillsType.AbilityVikingFarmer, group, valueInfo, value, false);

        if (this.ResourceType == ResourceType.Food)
            value = helper.AddVipValue(BoostType.FoodArmyDivisionDecrease, group, valueInfo, value, false);

        head.Value = helper.FormatValue(value, valueInfo);
    }

    /// <summary>
    /// Lists each building in the current city whose type matches the resource's production
    /// building, with its hourly bonus and level. The head shows the sum of those rows.
    /// </summary>
    protected void CreateBuildingsStatistics(UserCityStatisticHelper helper)
    {
        DetailTownStatisticsGroup group = this.CreateGroup();
        DictionaryInfo.BuildingType buildingType = GetBuildingTypeResources(ResourceType);
        ValueInfo valueInfo = ValueInfo.SimplePositive;

        var head = helper.CreateHead(group, Language.Stronghold_Statistics_AnyResourse_Screen.Constructions);
        var value = 0.0;

        helper.CreateHead2(group, Language.Stronghold_Statistics_AnyResourse_Screen.Building, Language.Stronghold_Statistics_AnyResourse_Screen.Production, Language.Stronghold_Statistics_AnyResourse_Screen.Level);

        // The loop variable is a dictionary entry whose Value holds the building data and its
        // level.
        foreach (var city in CoreBase.Game.User.CurrentCity.Buildings)
        {
            DictionaryInfo.Building building = city.Value.Building;
            if (building.Type != buildingType)
                continue;
            var bonus = DataHelper.GetBuildingBonus(city.Value, GetBuildingBonusType(this.ResourceType));
            // The bonus is multiplied by 3600 and rounded to a whole number. A bonus of 0.25
            // becomes 900.
            bonus = (int)System.Math.Round(bonus * 3600);

            AddSeparator(group);
            // This CreateValue overload takes the running total and returns it. The extra string
            // argument supplies the level column.
            value = helper.CreateValue(group, DataHelper.GetBuildingName(building), bonus, valueInfo, value, true, city.Value.Level.ToString());
        }

        head.Value = helper.FormatValue(value, valueInfo);
    }

    /// <summary>
    /// Shows the lifetime amount produced, split by source: own city, resource locations, tasks,
    /// quests, received and looted. The counters come from ProductionInfos. The last row is the
    /// part of the total that no listed source explains.
    /// </summary>
    protected void CreateResourcesProduction(UserCityStatisticHelper helper)
    {
        ProductionInfo production = ResourceDetailStatistics.ProductionInfos[this.ResourceType];
        DetailTownStatisticsGroup group = this.CreateGroup();
        ValueInfo valueInfo = ValueInfo.SimplePositive;
        DetailTownStatisticHead head = helper.CreateHead(group, string.Format(Language.Stronghold_Statistics_Looted_Screen.Produced, GetName(ResourceType)));
        double variableValue = 0.0;
        double value = helper.GetStatisticValue(production.ProductionTown);

        variableValue += value;
        helper.CreateValue(group, string.Format(Language.Stronghold_Statistics_Looted_Screen.ProducedInPlayersCity, GetName(ResourceType)), value, valueInfo);
        AddSeparator(group);

        value = helper.GetStatisticValue(production.ProductionLocations);
        variableValue += value;
        helper.CreateValue(group, string.Format(Language.Stronghold_Statistics_Looted_Screen.ProducedResourceInResourceLocations, GetName(ResourceType)), value, valueInfo);
        AddSeparator(group);

        value = helper.GetStatisticValue(production.Tasks);
        variableValue += value;
        // ResourcesStatList entries are localized format strings that take the resource name as
        // argument 0.
        helper.CreateValue(group, string.Format(Language.NewStrongholdStatistics.ResourcesStatList[1], GetName(ResourceType)), value, valueInfo);
        AddSeparator(group);

        value = helper.GetStatisticValue(production.Quest);
        variableValue += value;
        helper.CreateValue(group, string.Format(Language.NewStrongholdStatistics.ResourcesStatList[2], GetName(ResourceType)), value, valueInfo);
        AddSeparator(group);

        value = helper.GetStatisticValue(production.Recieved);
        variableValue += value;
        helper.CreateValue(group, string.Format(Language.NewStrongholdStatistics.ResourcesStatList[3], GetName(ResourceType)), value, valueInfo);
        AddSeparator(group);

        value = helper.GetStatisticValue(production.GrabTown);
        variableValue += value;
        helper.CreateValue(group, string.Format(Language.Stronghold_Statistics_Looted_Screen.StolenFromCitiesOfOtherPlayers, GetName(ResourceType)), value, valueInfo);

        var actual = helper.GetStatisticValue(production.Production);
        // Raising the total to at least the sum of the rows keeps the remainder row from going
        // negative. A total of 1000 with rows summing to 700 leaves 300. If the rows sum to 1200,
        // the total shown becomes 1200 and the remainder 0.
        actual = System.Math.Max(actual, variableValue);

        value = actual - variableValue;
        AddSeparator(group);
        helper.CreateValue(group, string.Format(Language.NewStrongholdStatistics.ResourcesStatList[10], GetName(ResourceType)), value, valueInfo);

        head.Value = helper.FormatValue(actual, valueInfo);
    }

    /// <summary>
    /// Shows the lifetime amount spent, split by buildings, training, military supply, research,
    /// sending and town losses, plus a remainder row. It follows the same clamping rule as the
    /// production group.
    /// </summary>
    protected void CreateResourcesUsed(UserCityStatisticHelper helper)
    {
        UsedInfo used = ResourceDetailStatistics.UsedInfos[ResourceType];
        DetailTownStatisticsGroup group = this.CreateGroup();

        ValueInfo valueInfo = ValueInfo.SimplePositive;
        var head = helper.CreateHead(group, string.Format(Language.Stronghold_Statistics_Looted_Screen.Spent, GetName(ResourceType)));
        double variableValue = 0;
        double value = helper.GetStatisticValue(used.Buildings);

        variableValue += value;
        helper.CreateValue(group, string.Format(Language.NewStrongholdStatistics.ResourcesStatList[4], GetName(ResourceType)), value, valueInfo);
        AddSeparator(group);

        value = helper.GetStatisticValue(used.Train);
        variableValue += value;
        helper.CreateValue(group, string.Format(Language.NewStrongholdStatistics.ResourcesStatList[5], GetName(ResourceType)), value, valueInfo);
        // The military supply row, its separator and its share of the sum appear only when the
        // table entry is not the enum's zero value. Only the Food entry uses a dedicated counter;
        // the other resources hold StatisticType.Skip.
        if (used.MilitarySupply != 0)
        {
            AddSeparator(group);
            value = helper.GetStatisticValue(used.MilitarySupply);
            variableValue += value;
            helper.CreateValue(group, string.Format(Language.NewStrongholdStatistics.ResourcesStatList[6], GetName(ResourceType)), value, valueInfo);
        }
        AddSeparator(group);

        value = helper.GetStatisticValue(used.Research);
        variableValue += value;
        helper.CreateValue(group, string.Format(Language.NewStrongholdStatistics.ResourcesStatList[7], GetName(ResourceType)), value, valueInfo);
        AddSeparator(group);

        value = helper.GetStatisticValue(used.Sended);
        variableValue += value;
        helper.CreateValue(group, string.Format(Language.NewStrongholdStatistics.ResourcesStatList[8], GetName(ResourceType)), value, valueInfo);
        AddSeparator(group);

        value = helper.GetStatisticValue(used.LostTown);
        variableValue += value;
        helper.CreateValue(group, string.Format(Language.NewStrongholdStatistics.ResourcesStatList[9], GetName(ResourceType)), value, valueInfo);

        // The town-loss counter is added on top of the Used counter to form the total. For
        // example, Used 800 and LostTown 100 with rows summing to 850 give a total of 900 and a
        // remainder of 50.
        var actual = helper.GetStatisticValue(used.Used) + helper.GetStatisticValue(used.LostTown);
        actual = System.Math.Max(actual, variableValue);

        AddSeparator(group);
        value = actual - variableValue;
        helper.CreateValue(group, string.Format(Language.NewStrongholdStatistics.SpentOnOtherParam, GetName(ResourceType)), value, valueInfo);

        head.Value = helper.FormatValue(actual, valueInfo);
    }

    /// <summary>
    /// Returns the localized resource name used as the format argument in the production and
    /// spending captions. Any other type yields an empty string.
    /// </summary>
    protected static string GetName(ResourceType type)
    {
        switch (type)
        {
            case ResourceType.Food:
                return Language.Stronghold_Statistics_Looted_Screen.Food;
            case ResourceType.Wood:
                return Language.Stronghold_Statistics_Looted_Screen.Wood;
            case ResourceType.Stone:
                return Language.Stronghold_Statistics_Looted_Screen.Stone;
            case ResourceType.Silver:
                return Language.Stronghold_Statistics_Looted_Screen.Silver;
            case ResourceType.Metal:
                return Language.Stronghold_Statistics_Looted_Screen.Metal;
        }
        return string.Empty;
    }

    protected void CreateResourceHead(string caption, double value, ValueInfo valueInfo)
    {
        // The value is wrapped in bracket colour markup, with one hex colour for negative values
        // and another for zero and above. The item is resolved from the IoC container and goes
        // straight into Scroll, not into a group.
        var item = IoCSetup.Resolve<DetailTownStatisticHeadResource>(ResourceType, caption, string.Format("[{0}]{1}[-]", value < 0 ? "8e0802" : "553615", valueInfo.ToString(value, false)));

        this.Scroll.AddChild(item);
    }

    /// <summary>
    /// Hook for subclasses to supply a different group for the first section. The default is a
    /// plain CreateGroup.
    /// </summary>
    protected virtual DetailTownStatisticsGroup CreateResourceGroup()
    {
        return this.CreateGroup();
    }

    /// <summary>
    /// Lists the hourly upkeep of each unit type the city owns. The head shows the negated
    /// UnitsGainHour. If no rows were added, it shows a message with links to the barracks and the
    /// bank.
    /// </summary>
    protected void CreateUnitsStatistics(UserCityStatisticHelper helper)
    {
        DetailTownStatisticsGroup group = this.CreateGroup();
        ValueInfo valueInfo = ValueInfo.SimplePositive;
        helper.CreateHead(group, Language.Stronghold_Statistics_AnyResourse_Screen.FoodConsumption, -CoreBase.Game.User.CurrentCity.Resources[this.ResourceType].UnitsGainHour, valueInfo);
        helper.CreateHead2(group, Language.Stronghold_Statistics_AnyResourse_Screen.TypeOfWarriors, Language.Stronghold_Statistics_AnyResourse_Screen.Consumption, Language.Stronghold_Statistics_AnyResourse_Screen.Number);

        foreach (var unit in CoreBase.Game.Dictionary.Units)
        {
            long count = DataHelper.GetAllUnitsCount(unit.Value.Id, CoreBase.Game.User.CurrentCityId);
            // Unit types with a count of zero are skipped, so only units the city has produce
            // rows.
            if (count == 0)
                continue;

            float zoneBonus = DataHelper.GetUsageReduceFoodBonus() / 100f;
            // Upkeep per unit is scaled to an hour and reduced by the zone bonus percent. For
            // example, 100 units with upkeep 0.002 and a 25 percent bonus give 100 * 0.002 * 3600
            // * 0.75 = 540, shown as -540.
            int production = Mathf.RoundToInt(count * unit.Value.Upkeep * 3600f * (1f - zoneBonus));

            // A bonus above 100 percent would make the product negative, so it is clamped to 0.
            production = Mathf.Max(production, 0);

            AddSeparator(group);
            // The count is shown with comma thousands separators in the extra column.
            helper.CreateValue(group, unit.Value.Name, -production, valueInfo, Helper.FormatNumberWithSeparator(count, ",", false));
        }

        // A Counter of zero after the loop means no unit rows were added, so the hyperlink message
        // takes their place.
        if (group.Counter == 0)
        {
            AddSeparator(group);
            // The two link texts pair by index with the two actions below: the first opens the
            // barracks and the second opens the bank.
            StatisticItemWithHyperlinks statisticItemWithHyperlinks = IoCSetup.Resolve<StatisticItemWithHyperlinks>(Language.NewStrongholdStatistics.YouDontHaveASingleWarrior, new string[] { Language.Buildings.Name[DataHelper.GetBuildingInfo(DictionaryInfo.BuildingType.Barracks).Id], Language.Common.Bank },
                new System.Action[]
                {
                    new System.Action(() =>
                    {
                        global::Data.BuildingData Barracks = DataHelper.GetBuildingByType(DictionaryInfo.BuildingType.Barracks, CoreBase.Game.User.CurrentCityId);
                        // A city without barracks gets no panel, because the lookup result is
                        // null-checked before opening.
                        if (Barracks != null)
                            PanelManager.OpenBuildingPanel(Barracks);
                    }),
                    new System.Action(() =>
                {
                    PanelManager.OpenBank(0);
                })
                }
                );
            group.AddChild(statisticItemWithHyperlinks);
            // The counter is raised by hand after adding the message item, so the group reports
            // one child.
            group.Counter++;
        }
    }

    /// <summary>
    /// Holds the seven read-only statistic counters for one resource's production. Production is
    /// the total, and the other six are the parts that CreateResourcesProduction lists, in that
    /// order.
    /// </summary>
    protected class ProductionInfo
    {
        public readonly StatisticType Production;
        public readonly StatisticType ProductionTown;
        public readonly StatisticType ProductionLocations;
        public readonly StatisticType Tasks;
        public readonly StatisticType Quest;
        public readonly StatisticType Recieved;
        public readonly StatisticType GrabTown;

        public ProductionInfo(StatisticType production, StatisticType productionTown, StatisticType productionLocations, StatisticType tasks, StatisticType quest, StatisticType recieved, StatisticType grabTown)
        {
            this.Production = production;
            this.ProductionTown = productionTown;
            this.ProductionLocations = productionLocations;
            this.Tasks = tasks;
            this.Quest = quest;
            this.Recieved = recieved;
            this.GrabTown = grabTown;
        }
    }

    /// <summary>
    /// Holds the seven read-only statistic counters for one resource's spending. Used is the base
    /// total, and the others are the parts listed by CreateResourcesUsed.
    /// </summary>
    protected class UsedInfo
    {
        public readonly StatisticType Used;
        public readonly StatisticType Buildings;
        public readonly StatisticType Train;
        public readonly StatisticType MilitarySupply;
        public readonly StatisticType Research;
        public readonly StatisticType Sended;
        public readonly StatisticType LostTown;

        public UsedInfo(StatisticType used, StatisticType buildings, StatisticType train, StatisticType militarySupply, StatisticType research, StatisticType sended, StatisticType lostTown)
        {
            this.Used = used;
            this.Buildings = buildings;
            this.Train = train;
            this.MilitarySupply = militarySupply;
            this.Research = research;
            this.Sended = sended;
            this.LostTown = lostTown;
        }
    }

    /// <summary>
    /// Maps the resource to its production building type, with Silver mapped to Manor. This type
    /// drives both the capacity bonus lookup and the building filter in CreateBuildingsStatistics.
    /// </summary>
    protected static DictionaryInfo.BuildingType GetBuildingTypeResources(ResourceType type)
    {
        switch (type)
        {
            case ResourceType.Food:
                return DictionaryInfo.BuildingType.Food;
            case ResourceType.Wood:
                return DictionaryInfo.BuildingType.Wood;
            case ResourceType.Stone:
                return DictionaryInfo.BuildingType.Stone;
            case ResourceType.Silver:
                return DictionaryInfo.BuildingType.Manor;
            case ResourceType.Metal:
                return DictionaryInfo.BuildingType.Metal;
        }
        return DictionaryInfo.BuildingType.Undefined;
    }

    /// <summary>
    /// Maps the resource to the per-building bonus read for each row in CreateBuildingsStatistics.
    /// </summary>
    protected static DictionaryInfo.BuildingBonusType GetBuildingBonusType(ResourceType type)
    {
        switch (type)
        {
            case ResourceType.Food:
                return DictionaryInfo.BuildingBonusType.FoodProductionHour;
            case ResourceType.Wood:
                return DictionaryInfo.BuildingBonusType.WoodProductionHour;
            case ResourceType.Stone:
                return DictionaryInfo.BuildingBonusType.StoneProductionHour;
            case ResourceType.Metal:
                return DictionaryInfo.BuildingBonusType.MetalProductionHour;
            case ResourceType.Silver:
                return DictionaryInfo.BuildingBonusType.SilverProductionHour;
        }
        return DictionaryInfo.BuildingBonusType.Unknown;
    }

    /// <summary>
    /// This capacity bonus belongs to the resource's production building and feeds the base value
    /// of CreateCapacityResourcesGroup.
    /// </summary>
    protected static DictionaryInfo.BuildingBonusType GetBuildingBonusTypeCapacity(ResourceType type)
    {
        switch (type)
        {
            case ResourceType.Food:
                return DictionaryInfo.BuildingBonusType.FoodCapacity;
            case ResourceType.Metal:
                return DictionaryInfo.BuildingBonusType.MetalCapacity;
            case ResourceType.Stone:
                return DictionaryInfo.BuildingBonusType.StoneCapacity;
            case ResourceType.Wood:
                return DictionaryInfo.BuildingBonusType.WoodCapacity;
            case ResourceType.Silver:
                return DictionaryInfo.BuildingBonusType.SilverCapacity;
        }
        return DictionaryInfo.BuildingBonusType.Unknown;
    }

    /// <summary>
    /// This is the ResourceCapacity* variant, read from the Storage building in
    /// CreateCommonResouresGroup, unlike the *Capacity members above.
    /// </summary>
    protected static DictionaryInfo.BuildingBonusType GetBuildingBonusTypeResourceCapacity(ResourceType type)
    {
        switch (type)
        {
            case ResourceType.Food:
                return DictionaryInfo.BuildingBonusType.ResourceCapacityFood;
            case ResourceType.Metal:
                return DictionaryInfo.BuildingBonusType.ResourceCapacityMetal;
            case ResourceType.Stone:
                return DictionaryInfo.BuildingBonusType.ResourceCapacityStone;
            case ResourceType.Wood:
                return DictionaryInfo.BuildingBonusType.ResourceCapacityWood;
            case ResourceType.Silver:
                return DictionaryInfo.BuildingBonusType.ResourceCapacitySilver;
        }
        return DictionaryInfo.BuildingBonusType.Unknown;
    }

    /// <summary>
    /// Maps the resource to its item boost, which CreateBoostStatistics adds next to the
    /// all-resource item boost.
    /// </summary>
    protected static BoostType GetBoostType(ResourceType type)
    {
        switch (type)
        {
            case ResourceType.Food:
                return BoostType.IncreasePercentOfFoodProduce;
            case ResourceType.Wood:
                return BoostType.IncreasePercentOfWoodProduce;
            case ResourceType.Stone:
                return BoostType.IncreasePercentOfStoneProduce;
            case ResourceType.Metal:
                return BoostType.IncreasePercentOfMetalProduce;
            case ResourceType.Silver:
                return BoostType.IncreasePercentOfSilverProduce;
        }
        return BoostType.Undefined;
    }

    /// <summary>
    /// City skin boosts are numbered 1 to 5 in the order Food, Wood, Stone, Metal, Silver.
    /// </summary>
    protected static BoostType GetCitySkinBoostType(ResourceType type)
    {
        switch (type)
        {
            case ResourceType.Food:
                return BoostType.CitySkinsResourceBoost1;
            case ResourceType.Wood:
                return BoostType.CitySkinsResourceBoost2;
            case ResourceType.Stone:
                return BoostType.CitySkinsResourceBoost3;
            case ResourceType.Metal:
                return BoostType.CitySkinsResourceBoost4;
            case ResourceType.Silver:
                return BoostType.CitySkinsResourceBoost5;
        }
        return BoostType.Undefined;
    }

    /// <summary>
    /// Maps the resource to its VIP production boost for CreateBoostStatistics.
    /// </summary>
    protected static BoostType GetBoostTypeVip(ResourceType type)
    {
        switch (type)
        {
            case ResourceType.Food:
                return BoostType.VipIncreasePercentOfFoodProduce;
            case ResourceType.Wood:
                return BoostType.VipIncreasePercentOfWoodProduce;
            case ResourceType.Stone:
                return BoostType.VipIncreasePercentOfStoneProduce;
            case ResourceType.Metal:
                return BoostType.VipIncreasePercentOfMetalProduce;
            case ResourceType.Silver:
                return BoostType.VipIncreasePercentOfSilverProduce;
        }
        return BoostType.Undefined;
    }

    /// <summary>
    /// Maps the resource to its hero production skill. The same group also adds the shared synergy
    /// skill.
    /// </summary>
    protected static HeroSkillsType GetHeroSkillsType(ResourceType type)
    {
        switch (type)
        {
            case ResourceType.Food:
                return HeroSkillsType.FoodProductionBonus;
            case ResourceType.Wood:
                return HeroSkillsType.WoodProductionBonus;
            case ResourceType.Stone:
                return HeroSkillsType.StoneProductionBonus;
            case ResourceType.Metal:
                return HeroSkillsType.MetalProductionBonus;
            case ResourceType.Silver:
                return HeroSkillsType.SilverProductionBonus;
        }
        return HeroSkillsType.Undefined;
    }

    /// <summary>
    /// Maps the resource to the character type passed to AddArmorValues.
    /// </summary>
    protected static CharacterType GetCharacterType(ResourceType type)
    {
        switch (type)
        {
            case ResourceType.Food:
                return CharacterType.FoodProductionBonus;
            case ResourceType.Silver:
                return CharacterType.SilverProductionBonus;
            case ResourceType.Wood:
                return CharacterType.WoodProductionBonus;
            case ResourceType.Stone:
                return CharacterType.StoneProductionBonus;
            case ResourceType.Metal:
                return CharacterType.MetalProductionBonus;
        }
        return CharacterType.Undefined;
    }

    /// <summary>
    /// Two capacity researches per resource. The array order sets the order of their rows in the
    /// capacity group.
    /// </summary>
    private static readonly Dictionary<ResourceType, ResearchType[]> CapacityResearches = new Dictionary<ResourceType, ResearchType[]>(EnumComparer.ResourceType)
    {
        {
            ResourceType.Food,
            new ResearchType[] { ResearchType.FarmAugmentation, ResearchType.GranaryAugmentation }
            },
            {
            ResourceType.Wood,
            new ResearchType[] { ResearchType.WoodStorageAugmentation, ResearchType.WoodCartAugmentation }
            },
            {
            ResourceType.Stone,
            new ResearchType[] { ResearchType.StoneVaultAugmentation, ResearchType.StoneCartAugmentation }
            },
            {
            ResourceType.Silver,
            new ResearchType[] { ResearchType.SilverVaultAugmentation, ResearchType.SilverShelfAugmentation }
            },
            {
            ResourceType.Metal,
            new ResearchType[] { ResearchType.MetalTankAugmentation, ResearchType.BlacksmithAssistance }
            }
    };

    /// <summary>
    /// The constructor arguments map in order: total, Player to ProductionTown, Stronghold to
    /// ProductionLocations, Task, Quest, Gift to Recieved, and Grab to GrabTown.
    /// </summary>
    protected static readonly Dictionary<ResourceType, ProductionInfo> ProductionInfos = new Dictionary<ResourceType, ResourceDetailStatistics.ProductionInfo>(EnumComparer.ResourceType)
    {
        {
            ResourceType.Food,
            new ProductionInfo(StatisticType.FoodProduction, StatisticType.FoodProductionPlayer, StatisticType.FoodProductionStronghold, StatisticType.FoodProductionTask, StatisticType.FoodProductionQuest, StatisticType.FoodProductionGift, StatisticType.FoodProductionGrab)
            },
            {
            ResourceType.Wood,
            new ProductionInfo(StatisticType.WoodProduction, StatisticType.WoodProductionPlayer, StatisticType.WoodProductionStronghold, StatisticType.WoodProductionTask, StatisticType.WoodProductionQuest, StatisticType.WoodProductionGift, StatisticType.WoodProductionGrab)
            },
            {
            ResourceType.Stone,
            new ProductionInfo(StatisticType.StoneProduction, StatisticType.StoneProductionPlayer, StatisticType.StoneProductionStronghold, StatisticType.StoneProductionTask, StatisticType.StoneProductionQuest, StatisticType.StoneProductionGift, StatisticType.StoneProductionGrab)
            },
            {
            ResourceType.Silver,
            new ProductionInfo(StatisticType.SilverProduction, StatisticType.SilverProductionPlayer, StatisticType.SilverProductionStronghold, StatisticType.SilverProductionTask, StatisticType.SilverProductionQuest, StatisticType.SilverProductionGift, StatisticType.SilverProductionGrab)
            },
            {
            ResourceType.Metal,
            new ProductionInfo(StatisticType.MetalProduction, StatisticType.MetalProductionPlayer, StatisticType.MetalProductionStronghold, StatisticType.MetalProductionTask, StatisticType.MetalProductionQuest, StatisticType.MetalProductionGift, StatisticType.MetalProductionGrab)
            }
    };

    /// <summary>
    /// The arguments map in order to Used, Buildings, Train, MilitarySupply, Research, Sended and
    /// LostTown. Only Food has a military supply counter.
    /// </summary>
    protected static readonly Dictionary<ResourceType, UsedInfo> UsedInfos = new Dictionary<ResourceType, ResourceDetailStatistics.UsedInfo>(EnumComparer.ResourceType)
    {
        {
            ResourceType.Food,
            new UsedInfo(StatisticType.FoodUsed, StatisticType.FoodBuildUsed, StatisticType.FoodTrainUsed, StatisticType.FoodMilitarySupplyUsed, StatisticType.FoodResearchUsed, StatisticType.FoodSendUsed, StatisticType.FoodTownLost)
            },
            {
            ResourceType.Wood,
            new UsedInfo(StatisticType.WoodUsed, StatisticType.WoodBuildUsed, StatisticType.WoodTrainUsed, StatisticType.Skip, StatisticType.WoodResearchUsed, StatisticType.WoodSendUsed, StatisticType.WoodTownLost)
            },
            {
            ResourceType.Stone,
            new UsedInfo(StatisticType.StoneUsed, StatisticType.StoneBuildUsed, StatisticType.StoneTrainUsed, StatisticType.Skip, StatisticType.StoneResearchUsed, StatisticType.StoneSendUsed, StatisticType.StoneTownLost)
            },
            {
            ResourceType.Silver,
            new UsedInfo(StatisticType.SilverUsed, StatisticType.SilverBuildUsed, StatisticType.SilverTrainUsed, StatisticType.Skip, StatisticType.SilverResearchUsed, StatisticType.SilverSendUsed, StatisticType.SilverTownLost)
            },
            {
            ResourceType.Metal,
            new UsedInfo(StatisticType.MetalUsed, StatisticType.MetalBuildUsed, StatisticType.MetalTrainUsed, StatisticType.Skip, StatisticType.MetalResearchUsed, StatisticType.MetalSendUsed, StatisticType.MetalTownLost)
            }
    };

    /// <summary>
    /// Two production researches per resource, read in array order by CreateBoostStatistics. Unlike
    /// the tables above, this field is not readonly.
    /// </summary>
    protected static Dictionary<ResourceType, ResearchType[]> ProductionResearchTypes = new Dictionary<ResourceType, ResearchType[]>(EnumComparer.ResourceType)
    {
        {
             ResourceType.Food,
             new ResearchType[] { ResearchType.FarmManufacturing, ResearchType.FoodForEveryoneProduction }
        },
        {
             ResourceType.Wood,
             new ResearchType[] { ResearchType.WoodGatheringAssistance, ResearchType.WoodForEveryoneProduction }
        },
        {
             ResourceType.Stone,
             new ResearchType[] { ResearchType.MiningAssistance, ResearchType.StoneForEveryoneProduction }
        },
        {
             ResourceType.Metal,
             new ResearchType[] { ResearchType.MetalsmithAssistance, ResearchType.MetalsForEveryoneProduction }
        },
        {
             ResourceType.Silver,
             new ResearchType[] { ResearchType.CoinageAssistance, ResearchType.SilverForEveryoneProduction }
        }
    };
}
