/*
 * Blacklist version of the contact comment form: saving sends the "user" panel data and the typed
 * comment to the server blacklist, plays a sound, refreshes the controls and goes back.
 */
using DictionaryInfo;

public class AddBlacklistUserCommentControl : AddContactUserCommentControl
{
	public AddBlacklistUserCommentControl()
	{
	}
	
	public override void SaveClick()
	{
		Data.UserData userData = Data.Get<Data.UserData>("user");
		
		CoreBase.Server.BlackList.AddBlackuser(userData.Id, DataHelper.GetUserName(userData), CommentText, userData.Photo, userData.Fraction);

		SoundManager.Instance.PlaySoundByName("block_contact_alert", false);
		
		UpdateControls();
		
		PanelManager.Back();
	}
	
	protected override string GetSaveButtonText()
	{
		return Language.Common.Block;
	}
}
