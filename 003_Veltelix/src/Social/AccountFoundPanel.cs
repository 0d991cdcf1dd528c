namespace Social
{
	/// <summary>
	/// The game account that the sign-in service is linked to (Data "user", the server's UserData),
	/// found by a restore; restoring it confirms to the server and starts the game again as that
	/// account's player.
	/// </summary>
	public class AccountFoundPanel : TextButtonsDialog
	{
		protected override void CreateControls()
		{
			base.CreateControls();
			var user = Data.Get<global::Data.Social.UserData>("user");
			AddCaption(Language.GameAccountConnection_Dialog.GameAccountFound_Caption);
			AddText(Language.GameAccountConnection_Dialog.GameAccountFound_Text);
			AddText(user.Username);
			AddText(string.Format("{0}: {1}", Language.GameAccountConnection_Dialog.Influence, user.Power));
			AddText(string.Format("{0}: {1}", Language.GameAccountConnection_Dialog.PalacesLevel, user.CastleLevel));
			AddText(string.Format("{0}: {1}", Language.GameAccountConnection_Dialog.Kingdom, user.KingdomId));
			AddButton(Language.GameAccountConnection_Dialog.GameAccountFound_RestoreProgress, RestoreClick, "Common/GreenBigButton");
			AddBottom();
		}

		public void RestoreClick()
		{
			PanelManager.Back();
			CoreBase.Server.Social.RestoreConfirm(Data.Get<Braredex.Vikings.Server.API.BindingService>("service"));
			CoreBase.Instance.BeginGame();
		}
	}
}
