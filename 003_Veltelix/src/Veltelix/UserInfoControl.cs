/*
 * Asks for confirmation before unblocking a player: Yes runs UnblockUser and No returns through
 * PanelManager.Back, under the localized attention title and deblock question.
 */
using Data;

namespace Veltelix
{
	public class UserInfoControl : global::UserInfoControl
	{
        public UserInfoControl(int userId, string userName) : base(userId, userName)
		{
		}

		protected override void ShowDeblockDialog()
		{
			PanelManager.OpenAlertDialog(Language.Message.Attention, Language.Information_AboutOtherPlayers_Dialog.YouSureYouWantToDeblockThisPlayer, UnblockUser, Language.Common.Yes, PanelManager.Back, Language.Common.Noo, false);
		}
	}
}
