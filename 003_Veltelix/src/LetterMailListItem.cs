/// <summary>
/// One row of the letters list: the other player's name, the letter's text and date, unread or not.
/// </summary>
public class LetterMailListItem : MailListItem
{
	private readonly global::Data.ReportMailData _letter;

	public LetterMailListItem(global::Data.ReportMailData mail) : base(mail, "Mail/Letter/ListItem")
	{
		_letter = mail;
	}

	protected override void UpdateData()
	{
		Nickname = DataHelper.GetUserName(Mail.User);
		LastMessage = _letter.Message;
		UpdateDateTime();
		Unread = Mail.Unread;
	}
}
