using Braredex.Vikings.Server.API;
using Data;

/// <summary>
/// One report (PanelData "mail") built by PanelManager.ShowMailReport; its details switch opens
/// and folds the details. A report the player may share (MailManager.CanShareReport) has a share
/// button, the overlay's ShareReportButtonGameObject, that sends it to the clan's chat.
/// </summary>
public class ReportMailDialog : MailDialog
{
	private Scroll _scroll;
	private PanelManager.MailReportResult _result;
	private CommonButton _share;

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
		if (_share != null)
			_share.Clean();
		_share = null;
		if (!mail.IsShared && CoreBase.Game.MailManager.CanShareReport(mail))
		{
			_share = AddChild(new CommonButton("Common/GreyBigButton", Language.ReportsMoreDetailed_Dialogs.ShareReportCaption));
			_share.Clicked += () => PanelManager.OpenAlertDialog(Language.ReportsMoreDetailed_Dialogs.ShareReportCaption, Language.ReportsMoreDetailed_Dialogs.ShareReportCaption_Question, () =>
			{
				PanelManager.Back();
				CoreBase.Server.Chat.SendMessage(ChatRoomType.Alliance, string.Empty, new ChatMessageData(mail));
			}, null, () => PanelManager.Back(), null, true);
		}
		Ngui.gui.Common.ShareReportButtonGameObject = _share != null ? _share.Instance : null;
	}

	public override void Clean()
	{
		Ngui.gui.Common.ShareReportButtonGameObject = null;
		base.Clean();
	}

	private void DetailsChangedHandler(bool visible)
	{
		_result.ToggleDetails();
	}
}
