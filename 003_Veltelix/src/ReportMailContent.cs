/// <summary>
/// The reports tab: the list of reports, or one report; a report loads in full before it shows.
/// </summary>
public class ReportMailContent : MailContent
{
	public ReportMailContent(TabControl tab) : base(tab)
	{
	}

	protected override void CreateList()
	{
		_list = AddChild<ReportMailList>(IoCSetup.Resolve<ReportMailList>());
	}

	protected override void CreateDialog()
	{
		if (_current == null)
			return;
		if (_dialog == null)
			_dialog = AddChild<MailDialog>(IoCSetup.Resolve<ReportMailDialog>());
		base.CreateDialog();
	}
}
