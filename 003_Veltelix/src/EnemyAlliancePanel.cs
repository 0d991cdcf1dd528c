/*
 * Shows another clan's info tab. It is built from the "alliance" panel data, or, when only
 * "allianceId" is set, the panel asks the server first and builds itself again once AllianceInfo
 * arrives for that id.
 */
using Data;

/// <summary>
/// Another clan's screen, for the "alliance" of the panel data; with only an "allianceId" the clan
/// is asked for first.
/// </summary>
public class EnemyAlliancePanel : CaptionPanel
{
	private int _allianceId;

	protected override void CreateControls()
	{
		DontCleanPanel = true;
		base.CreateControls();
		var alliance = Data.Get<AllianceData>("alliance");
		if (alliance == null)
		{
			_allianceId = Data.Get<int>("allianceId");
			CoreBase.Server.Alliance.AllianceInfo += AllianceInfoHandler;
			CoreBase.Server.Alliance.GetAllianceInfo(_allianceId);
			return;
		}
		Caption = string.Format("[{0}] {1}", alliance.Tag, alliance.Name);
		var tabs = new TabControl(null);
		AddChild(tabs);
		var button = tabs.AddTab(IoCSetup.Resolve<EnemyAllianceTabControl>(alliance), TabButtonIcons.Info);
		button.Text = Language.AnotherAlliance_Information_Dialog.Tab_Info;
	}

	public override void Clean()
	{
		// Dropping the subscription here keeps a late reply from rebuilding a panel that was
		// already cleaned.
		CoreBase.Server.Alliance.AllianceInfo -= AllianceInfoHandler;
		base.Clean();
	}

	private void AllianceInfoHandler(AllianceData alliance)
	{
		// The same event can carry other clans' info, so only the requested id is taken.
		if (alliance == null || alliance.Id != _allianceId)
		{
			return;
		}
		CoreBase.Server.Alliance.AllianceInfo -= AllianceInfoHandler;
		Data.Set("alliance", alliance);
		// The first, empty build is cleaned away before the tab is built again from the stored
		// data.
		Clean();
		CreateControls();
		Update();
	}
}
