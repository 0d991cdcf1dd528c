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
		AddCompactControl(bg.AddChild(IoCSetup.Resolve<UserInfoControl>(Data.Get<Data.UserData>("user").Id, DataHelper.GetUserName(Data.Get<Data.UserData>("user")))));
		AddCompactControl(bg.AddChild(CreateCommentControl()));
	}
}
