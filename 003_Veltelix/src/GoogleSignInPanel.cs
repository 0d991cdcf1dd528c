/// <summary>
/// The Google Play Games link of the account: its state, and Connect (through the account link
/// panel).
/// </summary>
public class GoogleSignInPanel : TextButtonsDialog
{
	protected override void CreateControls()
	{
		base.CreateControls();
		AddCaption(Language.GooglePlay_Dialog.WinName);
		var state = CoreBase.Game.SocialManager.State;
		bool linked = state != null && state.IsPlayGames;
		AddText(linked ? Language.GooglePlay_Dialog.PlayerConnectToGP_Text : Language.GooglePlay_Dialog.PlayerNoConnectedToGP_Text);
		if (!linked)
			AddButton(Language.GooglePlay_Dialog.ConnectBtn, ConnectClick, "Common/GreenBigButton");
		AddBottom();
	}

	public void ConnectClick()
	{
		PanelManager.Back();
		PanelManager.OpenSaveSocialPanel();
	}
}
