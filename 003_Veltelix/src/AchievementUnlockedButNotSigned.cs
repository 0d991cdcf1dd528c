/// <summary>
/// An achievement was unlocked while the player is not signed in to Google Play Games: it says so
/// and offers to sign in.
/// </summary>
public class AchievementUnlockedButNotSigned : TextButtonsDialog
{
	protected override void CreateControls()
	{
		base.CreateControls();
		AddCaption(Language.GooglePlay_Dialog.WinName);
		AddText(Language.GooglePlay_Dialog.PlayerGotAchievment + " " + Data.Get<string>("achievement"));
		AddText(Language.GooglePlay_Dialog.PlayerNoConnectedToGP_Text);
		AddButton(Language.GooglePlay_Dialog.ConnectBtn, PanelManager.OpenGoogleSignIn);
		AddButton(Language.Common.Close, PanelManager.Back);
		AddBottom();
	}
}
