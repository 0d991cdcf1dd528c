/// <summary>
/// The mail screen PanelManager.OpenMails opens, with the system mail tab, the reports tab and the
/// letters tab.
/// </summary>
public class MailPanel : MailPanelBase
{
	protected override void AddTabs()
	{
		var tab = _tabs.AddTab(IoCSetup.Resolve<SystemMailContent>(_tabs), TabButtonIcons.Mail);
		tab.Text = Language.Information_AboutOtherPlayers_Dialog.Tab_Mail;
		_tabs.AddTab(IoCSetup.Resolve<ReportMailContent>(_tabs), TabButtonIcons.Report).Text = Language.Mail_Dialog.Tab_Reports;
		_tabs.AddTab(IoCSetup.Resolve<LetterMailContent>(_tabs), TabButtonIcons.Mail).Text = Language.Mail_Dialog.Tab_Letters;
	}
}
