/// <summary>
/// The reward for linking the account to Facebook, and the button that links it.
/// </summary>
public class FBConnectAwardPanel : TextButtonsDialog
{
	protected override void CreateControls()
	{
		base.CreateControls();
		AddCaption(Language.FB_Connect_Dialog.Win_Name);
		AddText(Language.FB_Connect_Dialog.ForLinkingToFacebookConnectYouWillGetSpecialReward);
		AddText(Language.FB_Connect_Dialog.PlayerRewardText);
		if (!CoreBase.Game.SocialManager.IsFacebookLinked)
			AddButton(Language.GameAccountConnection_Dialog.LinkBtn, LinkClick, "Common/GreenBigButton");
		AddBottom();
	}

	public void LinkClick()
	{
		PanelManager.Back();
		PanelManager.OpenSaveSocialPanel();
	}
}
