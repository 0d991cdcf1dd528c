using Data;

/// <summary>
/// The statistics of the clan of "allianceId", asked of the server when the panel opens.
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
		_scroll.CleanChilds();
		_scroll.AddChild(IoCSetup.Resolve<EnemyAllianceInfoBlockControl>(CoreBase.Game.User.Alliance));
		Update();
	}
}
