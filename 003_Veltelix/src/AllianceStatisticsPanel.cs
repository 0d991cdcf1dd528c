/*
 * Shows a placeholder while the statistics are requested. Each reply from the server replaces the
 * whole list with the clan's info block and one row for each statistic. The handler is subscribed
 * in CreateControls and removed in Clean.
 */
using System.Collections.Generic;
using Braredex.Vikings.Server.API;
using Data;

/// <summary>
/// The statistics of the clan of "allianceId", asked of the server when the panel opens: the
/// clan's entry, then each of its counters.
/// </summary>
public class AllianceStatisticsPanel : CaptionPanel
{
	private Scroll _scroll;

	protected override void CreateControls()
	{
		base.CreateControls();
		Caption = Language.Alliance_PlayerIn_Dialog.Statistics;
		IsFlexibleWidth = IsFlexibleHeight = true;
		BackgroundControl bg = AddChild(new BackgroundControl());
		_scroll = bg.AddChild(new Scroll());
		// Stays on screen if no answer ever comes.
		_scroll.AddChild(new NoBlock(Language.AnotherAlliance_Information_Dialog.AtThisMomentClanStatisticsIsAbsent));
		CoreBase.Server.Alliance.Statistics += StatisticsHandler;
		CoreBase.Server.Alliance.RequestAllianceStatistics(Data.Get<int>("allianceId"));
	}

	public override void Clean()
	{
		CoreBase.Server.Alliance.Statistics -= StatisticsHandler;
		base.Clean();
	}

	private void StatisticsHandler(AllianceStatisticsData statistics)
	{
		// Each reply replaces everything, including the placeholder.
		_scroll.CleanChilds();
		_scroll.AddChild(IoCSetup.Resolve<EnemyAllianceInfoBlockControl>(statistics.Alliance));
		foreach (KeyValuePair<AllianceStatisticsType, double> statistic in statistics.Statistics)
		{
			// The statistic type, cast to int, indexes the localized names, so the enum's order
			// must follow that array's order. The value is formatted by the same helper used for
			// power.
			_scroll.AddChild(new StatsMainBlockItem((string)Language.Alliance_PlayerIn_Statistics_Screen.AllianceStatistics[(int)statistic.Key],
				Helper.ConvertDoubleNumberToString(statistic.Value)));
		}
		Update();
	}
}
