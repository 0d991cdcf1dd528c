/// <summary>
/// Puts the player under "user" on the blacklist, with a note.
/// </summary>
public class AddBlacklistUserDialog : AddContactDialog
{
	protected override string CaptionText
	{
		get { return Language.Blacklist_Dialog.PlayerIsBlocked; }
	}

	protected override AddContactUserCommentControl CreateCommentControl()
	{
		return IoCSetup.Resolve<AddBlacklistUserCommentControl>();
	}
}
