/// <summary>
/// Help among clansmen: the requests received from them and the player's own requests.
/// </summary>
public class AllianceHelpPanel : CaptionPanel
{
	protected override void CreateControls()
	{
		DontCleanPanel = true;
		base.CreateControls();
		Caption = Language.Alliance_PlayerIn_HelpClan_Screen.Win_Name;
		var tabs = new TabControl(null);
		AddChild(tabs);
		var button = tabs.AddTab(IoCSetup.Resolve<AllianceHelpRequestsTab>(), TabButtonIcons.HelpResources);
		button.Text = Language.Alliance_PlayerIn_HelpClan_Screen.Tab_ReceivedRequests;
		button = tabs.AddTab(IoCSetup.Resolve<AllianceMyHelpTab>(), TabButtonIcons.SpeedUp);
		button.Text = Language.Alliance_PlayerIn_HelpClan_Screen.Tab_YourRequests;
	}
}
