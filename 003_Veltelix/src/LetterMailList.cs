/// <summary>
/// The player's letters (MailGroup.LetterInbox), newest first; new letters join in order.
/// </summary>
public class LetterMailList : MailList
{
	protected override global::Braredex.Vikings.Server.API.MailGroup MailGroup
	{
		get { return global::Braredex.Vikings.Server.API.MailGroup.LetterInbox; }
	}

	protected override int MailCount
	{
		get
		{
			global::Data.MailCounterData counter;
			return CoreBase.Game.User.MailCounters.TryGetValue(MailGroup, out counter) ? counter.Count : 0;
		}
	}

	protected override MailListItem CreateItem(global::Data.MailData data)
	{
		return IoCSetup.Resolve<LetterMailListItem>(data as global::Data.ReportMailData);
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		CoreBase.Server.Mail.MailAdd += MailAddHandler;
	}

	public override void Clean()
	{
		base.Clean();
		CoreBase.Server.Mail.MailAdd -= MailAddHandler;
	}

	private void MailAddHandler(global::Data.MailReportEventData data)
	{
		SortAndAddItems<global::Data.ReportMailData>(data.List);
	}
}
