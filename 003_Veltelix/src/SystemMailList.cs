/// <summary>
/// Mail list for the System group, built from report mail. It listens to the server's mail add and
/// remove events between CreateControls and Clean. New reports are sorted into the list, and after
/// a removal it checks again whether more mail can be loaded.
/// </summary>
public class SystemMailList : MailList
{
	protected override global::Braredex.Vikings.Server.API.MailGroup MailGroup
	{
		get
		{
			return global::Braredex.Vikings.Server.API.MailGroup.System;
		}
	}

	protected override int MailCount
	{
		get
		{
			return global::CoreBase.Game.User.SystemCount;
		}
	}

	protected override MailListItem CreateItem(global::Data.MailData data)
	{
		// The as cast yields null for mail that is not report data.
		return global::IoCSetup.Resolve<SystemMailListItem>(new object[]
		{
			data as global::Data.ReportMailData
		});
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		global::CoreBase.Server.Mail.MailAdd += this.MailAddHandler;
		global::CoreBase.Server.Mail.MailRemove += this.MailRemoveHandler;
	}

	/// <summary>
	/// Unsubscribes the handlers added in CreateControls so that the events stop reaching a cleaned
	/// list.
	/// </summary>
	public override void Clean()
	{
		base.Clean();
		global::CoreBase.Server.Mail.MailAdd -= this.MailAddHandler;
		global::CoreBase.Server.Mail.MailRemove -= this.MailRemoveHandler;
	}

	private void MailAddHandler(global::Data.MailReportEventData data)
	{
		base.SortAndAddItems<global::Data.ReportMailData>(data.List);
	}

	private void MailRemoveHandler(global::Data.MailReportEventData data)
	{
		this.CheckNoMore();
	}
}
