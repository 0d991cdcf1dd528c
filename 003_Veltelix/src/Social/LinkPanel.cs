namespace Social
{
	/// <summary>
	/// Links the account to a sign-in service, so it can be restored on another device.
	/// </summary>
	public class LinkPanel : TextButtonsDialog
	{
		protected override void CreateControls()
		{
			base.CreateControls();
			AddCaption(Language.GameAccountConnection_Dialog.LinkUnlink_Captoin);
			AddText(Language.GameAccountConnection_Dialog.LinkUnlink_Text);
			foreach (Braredex.Vikings.Server.API.BindingService service in SocialServices.All)
			{
				var bound = service;
				AddButton(CoreBase.Game.SocialManager.GetSocialName(service), () => LinkClick(bound));
			}
			AddBottom();
		}

		public void LinkClick(Braredex.Vikings.Server.API.BindingService service)
		{
			SocialServices.SignIn(service, data =>
			{
				PanelManager.Back();
				CoreBase.Server.Social.Link(service, data);
			});
		}
	}
}
