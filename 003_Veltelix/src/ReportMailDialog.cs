using Braredex.Vikings.Server.API;
using Data;

/// <summary>
/// One report (PanelData "mail") built by PanelManager.ShowMailReport; its details switch opens
/// and folds the details.
/// </summary>
public class ReportMailDialog : MailDialog
{
	private Scroll _scroll;
	private PanelManager.MailReportResult _result;

	public ReportMailDialog() : base("EmptyControl")
	{
	}

	public override void UpdateMail()
	{
		var mail = MailData as ReportMailData;
		if (mail == null)
			return;
		base.UpdateMail();
		// A monster report names its monster, not the bare location its mail comes from.
		if (mail.Monster != null)
			PanelCaption = mail.Monster.DictionaryInfo.Names.ContainsKey(LanguageInitializer.currentLang) ? mail.Monster.DictionaryInfo.Names[LanguageInitializer.currentLang] : string.Empty;
		if (mail.Unread)
			CoreBase.Server.Mail.MarkRead(MailGroup.Reports, mail.Key);
		if (_scroll == null)
			_scroll = AddChild(new Scroll());
		_result = PanelManager.ShowMailReport(_scroll, mail);
		if (_result != null)
			_result.DetailsSwitcher.StateChanged += DetailsChangedHandler;
	}

	private void DetailsChangedHandler(bool visible)
	{
		_result.ToggleDetails();
	}
}
