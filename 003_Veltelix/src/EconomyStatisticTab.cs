/*
 * Economy statistics tab. FillStatistics adds the detail buttons control, then a
 * produced-resources group and a spent-resources group, then a spacer. Each group reads server
 * statistics through the helper, adds one row per source and ends with a remainder row so that the
 * rows add up to the head. The head total is the larger of a server total and the sum of the
 * listed rows, so the remainder row is never negative.
 */
using Assets.Core.Scripts.NGUIScripts.Dynamic.Controls.BuildingPanel.Castle;
using Assets.Core.Scripts.NGUIScripts.Dynamic.Controls.BuildingPanel.Castle.Statistics;
using ValueInfo = Assets.Core.Scripts.NGUIScripts.Dynamic.Controls.BuildingPanel.Castle.Statistics.ValueInfo;

public class EconomyStatisticTab : TownStatisticTab<UserCityStatisticHelper>
{
	/// <summary>
	/// This is passed on to EconomyDetailButtons so that its clicks open detail views in the same
	/// content.
	/// </summary>
	private readonly CastleStatisticsContent _content;

	public EconomyStatisticTab(CastleStatisticsContent content) {
		_content = content;
	}

	public override void FillStatistics(UserCityStatisticHelper helper) {
		base.FillStatistics(helper);

		// The buttons control is added before both groups.
		Scroll.AddChild(IoCSetup.Resolve<EconomyDetailButtons>(_content));

		CreateResourcesProduction(helper);
		CreateResourcesUsed(helper);

		Scroll.AddChild(new VBorderSpacingControl(3));
	}

	void CreateResourcesProduction(UserCityStatisticHelper helper) {
		var group = CreateGroup();
		// This is the server total of produced resources; it is raised further down if the listed
		// sources exceed it.
		var total = helper.GetStatisticValue(Braredex.Vikings.Server.API.StatisticType.StatisticProductionForUserCity);
		var valueInfo = ValueInfo.SimplePositive;
		var head = helper.CreateHead(group, Language.Stronghold_Statistics_Looted_Screen.ProducedResources);
		var fromCity = helper.GetStatisticValue(Braredex.Vikings.Server.API.StatisticType.StatisticProducedInUserCity);
		helper.CreateValue(group, Language.Stronghold_Statistics_Looted_Screen.ProducedInCity, fromCity, valueInfo);
		AddSeparator(group);
		var fromLocs = helper.GetStatisticValue(Braredex.Vikings.Server.API.StatisticType.StatisticProducedInLocationsForUserCity);
		helper.CreateValue(group, Language.Stronghold_Statistics_Looted_Screen.ProducedInResourceLocations, fromLocs, valueInfo);
		AddSeparator(group);
        var rewardTask = helper.GetStatisticValue(Braredex.Vikings.Server.API.StatisticType.StatisticReceivedResourceForTask);
        helper.CreateValue(group, Language.NewStrongholdStatistics.rewardForTask, rewardTask, valueInfo);
        AddSeparator(group);
        var rewardQuest = helper.GetStatisticValue(Braredex.Vikings.Server.API.StatisticType.StatisticReceivedResourceForQuest);
        helper.CreateValue(group, Language.NewStrongholdStatistics.rewardForQuest, rewardQuest, valueInfo);
        AddSeparator(group);
        // Resources from clansmen are the sum of the five received-request statistics, the same
        // ones the convoy page lists per resource.
        var fromUnits = helper.GetStatisticValue(Braredex.Vikings.Server.API.StatisticType.StatisticUserCityResourcesReceiveRequestType0)
            + helper.GetStatisticValue(Braredex.Vikings.Server.API.StatisticType.StatisticUserCityResourcesReceiveRequestType1)
            + helper.GetStatisticValue(Braredex.Vikings.Server.API.StatisticType.StatisticUserCityResourcesReceiveRequestType2)
            + helper.GetStatisticValue(Braredex.Vikings.Server.API.StatisticType.StatisticUserCityResourcesReceiveRequestType3)
            + helper.GetStatisticValue(Braredex.Vikings.Server.API.StatisticType.StatisticUserCityResourcesReceiveRequestType4);
        helper.CreateValue(group, Language.NewStrongholdStatistics.ReceivedFromClansmen, fromUnits, valueInfo);
		AddSeparator(group);
		var plunder = helper.GetStatisticValue(Braredex.Vikings.Server.API.StatisticType.StatisticProducedInOtherCities);
		helper.CreateValue(group, Language.Stronghold_Statistics_Looted_Screen.StolenResourcesFromOtherCities, plunder, valueInfo);
		// For example, a server total of 1000 with sources summing to 850 keeps the total at 1000
		// and shows 150 from other sources, while sources of 1100 raise the total to 1100 and show
		// 0.
		var received = fromCity + fromLocs + rewardTask + rewardQuest + fromUnits + plunder;
		total = System.Math.Max(total, received);
		var fromNothing = total - received;
		AddSeparator(group);
		helper.CreateValue(group, Language.NewStrongholdStatistics.ReceivedFromOtherSources, fromNothing, valueInfo);
		head.Value = helper.FormatValue(total, valueInfo);
	}

	protected virtual void CreateResourcesUsed(UserCityStatisticHelper helper) {
		var group = CreateGroup();
		// The starting total is upgrade spending plus pillaged resources. Pillage is also a row of
		// its own below, so it is counted in both this total and the spent sum.
		var total = helper.GetStatisticValue(Braredex.Vikings.Server.API.StatisticType.StatisticSpendedOnUpgrade)
            + helper.GetStatisticValue(Braredex.Vikings.Server.API.StatisticType.StatisticPillaged);
		var valueInfo = ValueInfo.SimplePositive;
		var head = helper.CreateHead(group, Language.Stronghold_Statistics_Looted_Screen.SpentResources);
		var building = helper.GetStatisticValue(Braredex.Vikings.Server.API.StatisticType.StatisticSpentOnConstruction);
		helper.CreateValue(group, Language.NewStrongholdStatistics.spentOnConstruction, building, valueInfo);
		AddSeparator(group);
		var troops = helper.GetStatisticValue(Braredex.Vikings.Server.API.StatisticType.StatisticSpentOnTraining);
		helper.CreateValue(group, Language.NewStrongholdStatistics.spentOnTraining, troops, valueInfo);
		AddSeparator(group);
        var cost = helper.GetStatisticValue(Braredex.Vikings.Server.API.StatisticType.StatisticSpentOnTroopUpkeep);
        helper.CreateValue(group, Language.NewStrongholdStatistics.spentOnTroopUpkeep, cost, valueInfo);
        AddSeparator(group);
        var resurrect = helper.GetStatisticValue(Braredex.Vikings.Server.API.StatisticType.StatisticSpentOnResurrect);
        helper.CreateValue(group, Language.NewStrongholdStatistics.SpentOnResurrect, resurrect, valueInfo);
        AddSeparator(group);
        var research = helper.GetStatisticValue(Braredex.Vikings.Server.API.StatisticType.StatisticSpentOnResearch);
		helper.CreateValue(group, Language.NewStrongholdStatistics.spentOnKnowledge, research, valueInfo);
		AddSeparator(group);
        // Sent to clansmen is the sum of the five sent statistics that the convoy page splits per
        // resource.
        var units = helper.GetStatisticValue(Braredex.Vikings.Server.API.StatisticType.StatisticUserCityResourcesSentReasonBuying0)
            + helper.GetStatisticValue(Braredex.Vikings.Server.API.StatisticType.StatisticUserCityResourcesSentReasonBuying1)
            + helper.GetStatisticValue(Braredex.Vikings.Server.API.StatisticType.StatisticUserCityResourcesSentReasonBuying2)
            + helper.GetStatisticValue(Braredex.Vikings.Server.API.StatisticType.StatisticUserCityResourcesSentReasonBuying3)
            + helper.GetStatisticValue(Braredex.Vikings.Server.API.StatisticType.StatisticUserCityResourcesSentReasonBuying4);
        helper.CreateValue(group, Language.NewStrongholdStatistics.SentToClansmen, units, valueInfo);
		AddSeparator(group);
		var pillage = helper.GetStatisticValue(Braredex.Vikings.Server.API.StatisticType.StatisticPillaged);
		helper.CreateValue(group, Language.NewStrongholdStatistics.PillagedFromMyTown, pillage, valueInfo);
		AddSeparator(group);
		var misc = helper.GetStatisticValue(Braredex.Vikings.Server.API.StatisticType.CTaxPOPMasters);
        helper.CreateValue(group, Language.NewStrongholdStatistics.TaxPOPMasters, misc, valueInfo);
		// This uses the same clamp as production: a spent sum of 900 against a total of 1000 shows
		// 100 spent on other things, while a spent sum of 1200 raises the total to 1200 and shows
		// 0.
		var spent = building + troops + cost + resurrect + research + units + pillage + misc;
		total = System.Math.Max(spent, total);
		var limits = total - spent;
		AddSeparator(group);
        helper.CreateValue(group, Language.NewStrongholdStatistics.SpentOnOther, limits, valueInfo);
		head.Value = helper.FormatValue(total, valueInfo);
	}
}
