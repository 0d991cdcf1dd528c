/// <summary>
/// The letters tab of the mail screen: the list of letters (MailGroup.LetterInbox), or, for the
/// letter opened, the conversation with its player.
/// </summary>
public class LetterMailContent : MailContent
{
	public LetterMailContent(TabControl tab) : base(tab)
	{
	}

	protected override void CreateList()
	{
		_list = AddChild<LetterMailList>(IoCSetup.Resolve<LetterMailList>());
	}

	protected override void CreateDialog()
	{
		if (_current == null)
			return;
		if (_dialog == null)
			_dialog = AddChild<MailDialog>(IoCSetup.Resolve<LetterMailDialog>());
		// The letter opened is read.
		_list.UpdateItem(_current);
		base.CreateDialog();
	}
}
