/*
 * Shows a dialog with one button for each sign-in service. Pressing a button signs in to that
 * service. On success the dialog closes, the service is stored in SocialManager.RestoreService,
 * and the restore is sent to the game server. The server's user answer then opens the panel of the
 * account that was found.
 */
namespace Social
{
	/// <summary>
	/// Restores the account linked to a sign-in service on this device.
	/// </summary>
	public class RestorePanel : TextButtonsDialog
	{
		protected override void CreateControls()
		{
			base.CreateControls();
			AddCaption(Language.GameAccountConnection_Dialog.RestoreCaption);
			AddText(Language.GameAccountConnection_Dialog.RestoreCaption_Text);
			foreach (Braredex.Vikings.Server.API.BindingService service in SocialServices.All)
			{
				// Each button's lambda needs its own copy of the loop variable.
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
				CoreBase.Game.SocialManager.RestoreService = service;
				SocialServices.Restore(service, data, true, null);
			});
		}
	}
}
