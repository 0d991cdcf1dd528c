using Braredex.Vikings.Server.API;
using Assets.Core.Scripts.NGUIScripts.Dynamic.Controls.BuildingPanel.Castle.Statistics;

/// <summary>
/// The military tab of the castle statistics: the battle record of the player's army, and the way
/// to the troops' attack, defence and health details.
/// </summary>
public class MiliratyStatisticTab : TownStatisticTab<UserCityStatisticHelper>
{
	private readonly CastleStatisticsContent _content;

	public MiliratyStatisticTab(CastleStatisticsContent content)
	{
		_content = content;
	}

	public override void FillStatistics(UserCityStatisticHelper helper)
	{
		base.FillStatistics(helper);
		var group = CreateGroup();
		helper.CreateHead(group, Language.Stronghold_Dialog.Military);
		AddRow(helper, group, Language.Stronghold_Statistics_Common_Screen.Wins, StatisticType.Wins);
		AddRow(helper, group, Language.Stronghold_Statistics_Common_Screen.Defeats, StatisticType.Defeats);
		AddRow(helper, group, Language.Stronghold_Statistics_Common_Screen.SuccessfulAttacks, StatisticType.SuccessfulAttacks);
		AddRow(helper, group, Language.Stronghold_Statistics_Common_Screen.DestroyedEnemyForces, StatisticType.KilledEnemyForces);
		AddRow(helper, group, Language.Stronghold_Statistics_Common_Screen.LostForces, StatisticType.LostForces);
		Scroll.Update();
	}

	/// <summary>
	/// Opens the attack, defence and health details of the troops.
	/// </summary>
	public void TroopsDetailsClick()
	{
		_content.OpenDatails(IoCSetup.Resolve<UnitsMilitaryDetailStatistics>());
	}

	private void AddRow(UserCityStatisticHelper helper, DetailTownStatisticsGroup group, string caption, StatisticType type)
	{
		if (group.Counter > 0)
			AddSeparator(group);
		helper.CreateValue(group, caption, helper.GetStatisticValue(type), ValueInfo.SimplePositive);
	}
}
