/*
 * Lets the base tab fill its statistics, then adds a group headed by the hero caption. The group
 * has four rows: wins, defeats, destroyed enemy forces and lost forces, each read from the helper
 * by its StatisticType.
 */
using Braredex.Vikings.Server.API;
using Assets.Core.Scripts.NGUIScripts.Dynamic.Controls.BuildingPanel.Castle.Statistics;

/// <summary>
/// The hero tab of the castle statistics: the hero's battle record.
/// </summary>
public class HeroStatisticTab : TownStatisticTab<UserCityStatisticHelper>
{
	public override void FillStatistics(UserCityStatisticHelper helper)
	{
		base.FillStatistics(helper);
		var group = CreateGroup();
		helper.CreateHead(group, Language.Stronghold_Dialog.Hero);
		AddRow(helper, group, Language.Stronghold_Statistics_Common_Screen.Wins, StatisticType.HeroWins);
		AddRow(helper, group, Language.Stronghold_Statistics_Common_Screen.Defeats, StatisticType.HeroDefeats);
		AddRow(helper, group, Language.Stronghold_Statistics_Common_Screen.DestroyedEnemyForces, StatisticType.HeroKilledEnemyForces);
		AddRow(helper, group, Language.Stronghold_Statistics_Common_Screen.LostForces, StatisticType.HeroLostForces);
		// The scroll is updated only after all rows are in the group.
		Scroll.Update();
	}

	private void AddRow(UserCityStatisticHelper helper, DetailTownStatisticsGroup group, string caption, StatisticType type)
	{
		// No separator is added while the group's Counter is 0.
		if (group.Counter > 0)
			AddSeparator(group);
		helper.CreateValue(group, caption, helper.GetStatisticValue(type), ValueInfo.SimplePositive);
	}
}
