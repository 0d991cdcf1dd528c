/*
 * Shows a dialog listing each sign-in service and whether the account is linked to it, read from
 * SocialManager's state. When no state has arrived yet, every service shows as unlinked. Two
 * buttons lead to the link dialog and the restore dialog.
 */
namespace Social
{
	/// <summary>
	/// The account's links to the sign-in services, with the ways to link it or to restore another
	/// account.
	/// </summary>
	public class SocialPanel : TextButtonsDialog
	{
		protected override void CreateControls()
		{
			base.CreateControls();
			AddCaption(Language.GameAccountConnection_Dialog.LinkUnlink_Captoin);
			AddText(Language.GameAccountConnection_Dialog.YouCanLinkOrRestoreYourAccount);
			foreach (Braredex.Vikings.Server.API.BindingService service in SocialServices.All)
			{
				AddText(string.Format("{0}: {1}", CoreBase.Game.SocialManager.GetSocialName(service),
					SocialServices.IsLinked(service) ? Language.GameAccountConnection_Dialog.LinkUnlink_AccountLinked : Language.GameAccountConnection_Dialog.LinkUnlink_AccountUnlinked));
			}
			AddButton(Language.GameAccountConnection_Dialog.LinkBtn, LinkClick, "Common/GreenBigButton");
			AddButton(Language.GameAccountConnection_Dialog.RestoreCaption, RestoreClick);
			AddBottom();
		}

		public void LinkClick()
		{
			// This dialog closes before the next one opens, so the link or restore dialog replaces
			// it instead of stacking on top.
			PanelManager.Back();
			PanelManager.OpenSaveSocialPanel();
		}

		public void RestoreClick()
		{
			PanelManager.Back();
			PanelManager.OpenRestoreSocialPanel();
		}
	}
}
