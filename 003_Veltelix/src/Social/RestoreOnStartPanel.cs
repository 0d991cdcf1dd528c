namespace Social
{
	/// <summary>
	/// Restores a linked account from the first-game screen, before any game login; Data
	/// "callback" learns whether the account was restored.
	/// </summary>
	public class RestoreOnStartPanel : TextButtonsDialog
	{
		protected override void CreateControls()
		{
			base.CreateControls();
			AddCaption(Language.GameAccountConnection_Dialog.RestoreCaption_RestoreGameProgress);
			AddText(Language.GameAccountConnection_Dialog.YouCanRestoreYourGameProgress);
			foreach (Braredex.Vikings.Server.API.BindingService service in SocialServices.All)
			{
				var bound = service;
				AddButton(CoreBase.Game.SocialManager.GetSocialName(service), () => RestoreClick(bound));
			}
			AddBottom();
		}

		public void RestoreClick(Braredex.Vikings.Server.API.BindingService service)
		{
			SocialServices.SignIn(service, data =>
			{
				PanelManager.Back();
				// The login follows once the server has found the account (and stopped waiting).
				SocialServices.Restore(service, data, false, user => Answer(true));
			});
		}

		public override void CloseClick()
		{
			base.CloseClick();
			Answer(false);
		}

		private void Answer(bool restored)
		{
			ParameterHandler<bool> callback = Data.Get<ParameterHandler<bool>>("callback");
			if (callback != null)
				callback(restored);
		}
	}
}
