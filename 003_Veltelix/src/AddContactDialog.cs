/// <summary>
/// Adds the player under "user" to the contacts, with a note.
/// </summary>
public class AddContactDialog : CompactDialog
{
	public AddContactDialog() : base("EmptyDialogWithShading")
	{
	}

	protected virtual string CaptionText
	{
		get { return Language.Mail_Dialog.SavedContact; }
	}

	protected virtual AddContactUserCommentControl CreateCommentControl()
	{
		return IoCSetup.Resolve<AddContactUserCommentControl>();
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		AddCompactControl(AddChild(new DialogCaptionControl(CaptionText)));
		var bg = AddChild(new ModalBackground());
		// The player's name; UserInfoControl shows only a player already in the lists (it closes
		// the dialog for anyone else).
		AddCompactControl(bg.AddChild(new MessageBlock(DataHelper.GetUserName(Data.Get<Data.UserData>("user")))));
		AddCompactControl(bg.AddChild(CreateCommentControl()));
	}
}
