/*
 * Builds the convoy statistics detail page for the player's city. FillStatistics calls a series of
 * group builders in a fixed order, and each builder creates a group, puts a head in it and adds
 * rows through the UserCityStatisticHelper. Most builders pass a running number from one helper
 * call to the next and then write the final number into the head's Value. Which provided-help
 * group appears depends on whether the current city has a Market, and the clan city capacity group
 * depends on the clan city's state. After all groups, a spacer is added, then CheckVisibility and
 * Scroll.Update run.
 */
using Assets.Core.Scripts.NGUIScripts.Dynamic.Controls.BuildingPanel.Castle;
using Assets.Core.Scripts.NGUIScripts.Dynamic.Controls.BuildingPanel.Castle.Statistics;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using ValueInfo = Assets.Core.Scripts.NGUIScripts.Dynamic.Controls.BuildingPanel.Castle.Statistics.ValueInfo;

public class CaravanDetailStatistics : StatisticDetails<UserCityStatisticHelper>
{
	public override void FillStatistics(UserCityStatisticHelper helper)
	{
		base.FillStatistics(helper);

		CreateCommonStatistics(helper);
		CreateProvidedHelpStatistics(helper);
		CreateRequestHelpStatistics(helper);
		// This runs after the requested-help group, so when there is no Market its placeholder
		// group is created after that group rather than ahead of it.
		CreateProvidedHelpNoMarket(helper);
		CreateCaravansStatistics(helper);
		CreateCaravanMarchSpeedup(helper);
		CreateMaxSizeOfResourcesHelpStatistic(helper);

        // The clan city capacity group is added only when the clan has a city that is not Destroyed.
        if (DataHelper.HasAllianceCity() && CoreBase.Game.User.AllianceCity.Status != AllianceCityStatus.Destroyed)
            AllianceCityStoreSendResourcesStatistic(helper);

        Scroll.AddChild(new VBorderSpacingControl(3));

		// CheckVisibility and Scroll.Update run last so they see every group and the spacer added
		// above.
		CheckVisibility();
		Scroll.Update();
	}

	public override string GetCaption() {
		return Language.NewStrongholdStatistics.Convoys;
	}

	/// <summary>
	/// The head shows sent plus received convoy counts; for example, 6 sent and 4 received give a
	/// head of 10 with rows of 6 and 4.
	/// </summary>
	void CreateCommonStatistics(UserCityStatisticHelper helper) {
		var group = CreateGroup();
		var provideCounter = helper.GetStatisticValue(StatisticType.StatisticUserCityResourcesSentCount);
		var requestCounter = helper.GetStatisticValue(StatisticType.StatisticUserCityResourcesRequestCount);

		helper.CreateHead(group, Language.NewStrongholdStatistics.TotalNumberConvoys,
		provideCounter + requestCounter, ValueInfo.SimplePositive);

		helper.CreateValue(group, Language.Stronghold_Statistics_HelpByResources_Screen.SentToOtherPlayers,
			provideCounter, ValueInfo.SimplePositive);
		AddSeparator(group);
		helper.CreateValue(group, Language.Stronghold_Statistics_HelpByResources_Screen.ReceivedFromOtherPlayers,
			requestCounter, ValueInfo.SimplePositive);

		// The ratio row is added only when both counters are non-zero, so the division below never
		// uses a zero received count and a zero ratio is never shown.
		if (!UnityEngine.Mathf.Approximately((float)provideCounter, 0) && !UnityEngine.Mathf.Approximately((float)requestCounter, 0)) {
			AddSeparator(group);
			helper.CreateValue(group, Language.Stronghold_Statistics_HelpByResources_Screen.RatioOfRequestedProvidedHelp,
			provideCounter / requestCounter, ValueInfo.DecimalPositive);
		}
	}

	/// <summary>
	/// This runs only when the current city has a Market. CreateProvidedHelpNoMarket does the same
	/// lookup with the opposite test, so each fill gets exactly one of the two provided-help
	/// groups.
	/// </summary>
	void CreateProvidedHelpStatistics(UserCityStatisticHelper helper) {
		var building = DataHelper.GetBuildingByType(DictionaryInfo.BuildingType.Market, CoreBase.Game.User.CurrentCityId);
		if (building != null)	{
			var group = CreateGroup();
			var head = helper.CreateHead(group, Language.Stronghold_Statistics_HelpByResources_Screen.ProvidedHelpToClan);
			// Each AddStatisticValue call receives the previous call's return as its last
			// argument, and the value returned for silver becomes the head's Value. Rows go food,
			// wood, metal, stone, silver, which is not the order of the statistic suffixes (0, 1,
			// 3, 2, 4).
			var food = helper.AddStatisticValue(StatisticType.StatisticUserCityResourcesSentReasonBuying0, group,
				Language.Stronghold_Statistics_HelpByResources_Screen.Food, ValueInfo.SimplePositive);
			var wood = helper.AddStatisticValue(StatisticType.StatisticUserCityResourcesSentReasonBuying1, group,
				Language.Stronghold_Statistics_HelpByResources_Screen.Wood, ValueInfo.SimplePositive, food);
			var metal = helper.AddStatisticValue(StatisticType.StatisticUserCityResourcesSentReasonBuying3, group,
				Language.Stronghold_Statistics_HelpByResources_Screen.Metal, ValueInfo.SimplePositive, wood);
			var stone = helper.AddStatisticValue(StatisticType.StatisticUserCityResourcesSentReasonBuying2, group,
				Language.Stronghold_Statistics_HelpByResources_Screen.Stone, ValueInfo.SimplePositive, metal);
			var silver = helper.AddStatisticValue(StatisticType.StatisticUserCityResourcesSentReasonBuying4, group,
				Language.Stronghold_Statistics_HelpByResources_Screen.Silver, ValueInfo.SimplePositive, stone);
			head.Value = helper.FormatValue(silver, ValueInfo.SimplePositive);
		}
	}


	void CreateProvidedHelpNoMarket(UserCityStatisticHelper helper) {
		var building = DataHelper.GetBuildingByType(DictionaryInfo.BuildingType.Market, CoreBase.Game.User.CurrentCityId);
		if (building == null) {
			var group = CreateGroup();
			helper.CreateHead(group, Language.Stronghold_Statistics_HelpByResources_Screen.ProvidedHelpToClan);

            // The row's single action closes all panels, looks up the Market building info for a
            // user city and starts building mode with its Id, passing the manager's no-free-slot
            // handler.
            var item = IoCSetup.Resolve<StatisticItemWithHyperlinks>(Language.NewStrongholdStatistics.ToSendCartsBuildPort, null, new System.Action[] {
				delegate() {
					PanelManager.CloseAll();
					var buildingInfo = DataHelper.GetBuildingInfo(DictionaryInfo.BuildingType.Market, CityType.User);
					CoreBase.Game.BuildingManager.StartBuildingMode(buildingInfo.Id, false, new ParameterHandler<bool>(CoreBase.Game.BuildingManager.NoSlotsInCityForBuildingHandler));
				}
			}, "BuildingsPanel/Castle/StatisticItems/StatisticItemWithButton");
			group.AddChild(item);
			// The row is attached with group.AddChild directly, so Counter is bumped by hand here.
			// helper.CreateValue does this itself, and here ColorCounter is not advanced for this
			// row.
			group.Counter++;
		}
	}

	/// <summary>
	/// This uses the same chaining as the provided-help group, but over the received-request
	/// statistics, and it is built whether or not a Market exists.
	/// </summary>
	void CreateRequestHelpStatistics(UserCityStatisticHelper helper) {
		var group = CreateGroup();
		var head = helper.CreateHead(group, Language.Stronghold_Statistics_HelpByResources_Screen.RequestedHelpOfClan);
		var food = helper.AddStatisticValue(StatisticType.StatisticUserCityResourcesReceiveRequestType0, group,
			Language.Stronghold_Statistics_HelpByResources_Screen.Food, ValueInfo.SimplePositive);
		var wood = helper.AddStatisticValue(StatisticType.StatisticUserCityResourcesReceiveRequestType1, group,
			Language.Stronghold_Statistics_HelpByResources_Screen.Wood, ValueInfo.SimplePositive, food);
		var metal = helper.AddStatisticValue(StatisticType.StatisticUserCityResourcesReceiveRequestType3, group,
			Language.Stronghold_Statistics_HelpByResources_Screen.Metal, ValueInfo.SimplePositive, wood);
		var stone = helper.AddStatisticValue(StatisticType.StatisticUserCityResourcesReceiveRequestType2, group,
			Language.Stronghold_Statistics_HelpByResources_Screen.Stone, ValueInfo.SimplePositive, metal);
		var silver = helper.AddStatisticValue(StatisticType.StatisticUserCityResourcesReceiveRequestType4, group,
			Language.Stronghold_Statistics_HelpByResources_Screen.Silver, ValueInfo.SimplePositive, stone);
		head.Value = helper.FormatValue(silver, ValueInfo.SimplePositive);
	}

	/// <summary>
	/// The head gets a caption naming the Market building but no value, because CreateHead is
	/// called without a ValueInfo and so gets null value text. The return of the market fee row is
	/// not used.
	/// </summary>
	protected virtual void CreateCaravansStatistics(UserCityStatisticHelper helper) {
		var group = CreateGroup();

		var buildingPort = DataHelper.GetBuildingInfo(DictionaryInfo.BuildingType.Market, CityType.User);
		var caption = string.Format(Language.NewStrongholdStatistics.buildParams, DataHelper.GetBuildingName(buildingPort));
		helper.CreateHead(group, caption);
		helper.AddBuildingValue(DictionaryInfo.BuildingType.Market, DictionaryInfo.BuildingBonusType.DecreaseOfMarketFee,
					group, ValueInfo.PersentPositive, LanguageHelper.GetDescriptionByBuildingBonusType(DictionaryInfo.BuildingBonusType.DecreaseOfMarketFee));
}

	protected virtual void CreateCaravanMarchSpeedup(UserCityStatisticHelper helper)
	{
		var group = CreateGroup();
		// value starts at 0 and is threaded through the building bonus and then the march effects,
		// so the head shows what the last call returns, formatted as a signed percent.
		var value = 0.0;
		var style = ValueInfo.PersentPositiveWithSign;

        var head = helper.CreateHead(group, LanguageHelper.GetDescriptionByBuildingBonusType(DictionaryInfo.BuildingBonusType.MarchSpeedup));
        value = helper.AddBuildingValue(DictionaryInfo.BuildingType.Market, DictionaryInfo.BuildingBonusType.MarchSpeedup, group, style, value);

		// Only march effects whose march type is Attack or ResourceTransport count toward the
		// caravan delivery time reduction.
		value = helper.AddEffectsValues<DictionaryInfo.MarchEffect>(EffectBonusType.CaravanDeliveryTimeReduction,
				(DictionaryInfo.MarchEffect e) => e.MarchType == Braredex.Vikings.Server.API.MarchType.Attack || e.MarchType == Braredex.Vikings.Server.API.MarchType.ResourceTransport,
				group, style, value, true);

		head.Value = helper.FormatValue(value, style);
	}

	protected void CreateMaxSizeOfResourcesHelpStatistic(UserCityStatisticHelper helper) {
		var group = CreateGroup();
		// The Market base capacity is kept apart from the percent bonuses, which accumulate from
		// two research levels, a VIP boost, an item boost and resource-transport march effects.
		var baseCount = 0.0;
		var bonuses = 0.0;
		var valueInfoBase = ValueInfo.SimplePositive;
		var valueInfoBonus = ValueInfo.PersentPositiveWithSign;

		var head = helper.CreateHead(group, LanguageHelper.GetDescriptionByBuildingBonusType(DictionaryInfo.BuildingBonusType.MaxSizeOfResourcesHelp));

		baseCount = helper.AddBuildingValue(DictionaryInfo.BuildingType.Market, DictionaryInfo.BuildingBonusType.MaxSizeOfResourcesHelp, group, valueInfoBase, baseCount);
		bonuses = helper.AddResearchValue(ResearchType.BetterFreighters1, group, valueInfoBonus, bonuses);
		bonuses = helper.AddResearchValue(ResearchType.BetterFreighters2, group, valueInfoBonus, bonuses);
		bonuses = helper.AddVipValue(BoostType.BonusMarketStoreCapacity, group, valueInfoBonus, bonuses);
		bonuses = helper.AddItemValue(BoostType.MarketStoreCapacityBoost, group, valueInfoBonus, bonuses);

		bonuses = helper.AddEffectsValues<DictionaryInfo.MarchEffect>(EffectBonusType.CaravansCapacityIncrease,
			(DictionaryInfo.MarchEffect e) => e.MarchType == Braredex.Vikings.Server.API.MarchType.ResourceTransport, group, valueInfoBonus, bonuses);

		// The percent bonuses scale the base; for example, a base of 10000 with bonuses of 25
		// gives 10000 * 1.25 = 12500.
		head.Value = helper.FormatValue(baseCount * (1.0f + bonuses * 0.01), valueInfoBase);
	}

    /// <summary>
    /// FillStatistics calls this only when the clan has a city whose status is not Destroyed.
    /// </summary>
    protected void AllianceCityStoreSendResourcesStatistic(UserCityStatisticHelper helper)
    {
        var group = CreateGroup();
        var baseCount = 0.0;
        var bonuses = 0.0;
        var valueInfoBase = ValueInfo.SimplePositive;
        var valueInfoBonus = ValueInfo.PersentPositiveWithSign;

        var head = helper.CreateHead(group, Language.NewStrongholdStatistics.CapacityConvoysToClanCity);

        // The Embassy value and both alliance research levels add into baseCount in its plain
        // number style, so they raise the base directly. The item boost and the march effects for
        // transport to the clan city add to the percent bonuses instead.
        baseCount = helper.AddBuildingValue(AllianceBuildingType.Embassy, DictionaryInfo.BuildingBonusType.AllianceCityStoreSendResources, group, valueInfoBase, baseCount, true);
        baseCount = helper.AddAllianceResearchValue(AllianceResearchType.ImprovedCartsInstruments1, group, valueInfoBase, baseCount, true);
        baseCount = helper.AddAllianceResearchValue(AllianceResearchType.ImprovedCartsInstruments2, group, valueInfoBase, baseCount, true);
        bonuses = helper.AddItemValue(BoostType.AllianceCityResourceCapacityBoost, group, valueInfoBonus, bonuses, true);
        
        bonuses = helper.AddEffectsValues<DictionaryInfo.MarchEffect>(EffectBonusType.CaravansCapacityIncrease,
        (DictionaryInfo.MarchEffect e) => e.MarchType == MarchType.ResourceTransportToAllianceCity, group, valueInfoBonus, bonuses);

        // For example, an Embassy value of 5000 plus two research values of 1000 gives 7000, and
        // bonuses of 10 make the head 7000 * 1.1 = 7700.
        head.Value = helper.FormatValue(baseCount * (1.0f + bonuses * 0.01), valueInfoBase);
    }
}
