/// <summary>
/// The player's letters (MailGroup.LetterInbox), newest first; new letters join in order, as the
/// reports do in theirs.
/// </summary>
public class LetterMailList : ReportMailList
{
	protected override global::Braredex.Vikings.Server.API.MailGroup MailGroup
	{
		get { return global::Braredex.Vikings.Server.API.MailGroup.LetterInbox; }
	}

	protected override MailListItem CreateItem(global::Data.MailData data)
	{
		return IoCSetup.Resolve<LetterMailListItem>(data as global::Data.ReportMailData);
	}
}
