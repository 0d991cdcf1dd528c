/*
 * Shows a mail list and, in its place, a dialog for one selected mail, swapping back when the user
 * goes back. ShowMail stores the mail under the "mail" panel data key. It then either shows the
 * dialog at once or, for a report not yet loaded in full, asks the server for it and waits for
 * MailOpen. Subclasses supply the list and the dialog through CreateList and CreateDialog.
 * StopMailWaiter removes the MailOpen subscription, the named timer and the spinner; it runs on
 * clean, on back and whenever a full mail is shown.
 */
using EZData;

[MixInformation("EmptyControlWithBackgroundAndSpace")]
public class MailContent : DynamicControl, IRequireBack
{
	private const string WAIT_MAIL_LOADER_COROUTINE = "waiting_load_mail";

	private readonly TabControl _tab;
	protected MailList _list;
	protected MailDialog _dialog;
	protected Data.MailData _current;
	private IMailContentHelper _helper;
	private ImageWaitAnimationHelper.AnimationData _waitAnimation;

	public Property<bool> FullBorderVisibleProperty { get { return _privateFullBorderVisibleProperty; } }
	private readonly Property<bool> _privateFullBorderVisibleProperty = new Property<bool>();
	public bool FullBorderVisible
	{
		get { return FullBorderVisibleProperty.GetValue(); }
		set { FullBorderVisibleProperty.SetValue(value); }
	}

	public MailContent(TabControl tab) : base("EmptyControlWithBackgroundAndSpace")
	{
		_tab = tab;
	}

	/// <summary>
	/// Returns false, leaving back handling to the caller, when no dialog is open, or when show
	/// tweens are enabled and the panel is closing. Otherwise it drops the dialog and restores the
	/// list and tabs under an update lock.
	/// </summary>
	public bool Back()
	{
		if (_dialog == null)
		{
			return false;
		}

		if (PanelManager.Instance.EnableShowTween && Data != null && Data.IsClose)
		{
			return false;
		}

		LockUpdate(true);

		_dialog.Clean();
		_dialog = null;
		_current = null;

		_list.Visible = true;
		ToggleTabVisible(true);

		_list.UnlockUpdate();
		LockUpdate(false);

		return true;
	}

	protected override void CreateControls()
	{
		base.CreateControls();

		_helper = IoCSetup.Resolve<IMailContentHelper>();
		IsFlexibleHeight = IsFlexibleWidth = true;
		FullBorderVisible = true;
		_helper.AddTopBorder(this);

		CreateList();

		if (_list != null)
		{
			_list.MailSelected += MailSelectedHandler;
		}
	}

	protected virtual void CreateList() {}

	public override void Clean()
	{
		StopMailWaiter();
		base.Clean();
	}

	bool IRequireBack.Back()
	{
		StopMailWaiter();
		return Back();
	}

	protected void StopMailWaiter()
	{
		CoreBase.Server.Mail.MailOpen -= MailOpenHandler;

		Helper.StopWait(WAIT_MAIL_LOADER_COROUTINE);

		if (_waitAnimation != null)
		{
			ImageWaitAnimationHelper.StopAnimation(_waitAnimation);
		}

		_waitAnimation = null;
	}

	protected void ShowMail(Data.MailData data)
	{
		_list.LockUpdate();
		_current = data;
		Data.Set("mail", _current);

		var reportData = data as Data.ReportMailData;
		// Only a report in the Reports group that is not yet full takes the loading path; any
		// other mail, including mail that is not a report, opens directly.
		var showFullMail = reportData == null 
						   || reportData.Group != Braredex.Vikings.Server.API.MailGroup.Reports 
						   || reportData.Group == Braredex.Vikings.Server.API.MailGroup.Reports && reportData.IsFull;

		if (showFullMail)
		{
			var firstTime = _dialog == null;
			if (firstTime)
			{
				LockUpdate(true);
				_list.Visible = false;
			}

			// The base CreateDialog only refreshes an existing dialog, so the next line relies on
			// an override that leaves _dialog set.
			CreateDialog();
			_dialog.Visible = true;

			StopMailWaiter();

			if (firstTime)
			{
				ToggleTabVisible(false);
				LockUpdate(false);
			}

			CoreBase.GCCollect();
		}
		else
		{
			CoreBase.Server.Mail.MailOpen += MailOpenHandler;
			CoreBase.Server.Mail.LoadMail(data.Key, Braredex.Vikings.Server.API.MailGroup.Reports);

			// The spinner and hidden list appear only if the mail has not arrived within 1.5
			// seconds; StopMailWaiter cancels this wait by its name.
			Helper.Wait(1.5f, delegate()
			{
				_waitAnimation = ImageWaitAnimationHelper.StartAnimation(UIWidget);
				ToggleTabVisible(false);
				CreateDialog();
				_list.Visible = false;
				_dialog.Visible = false;
			}, WAIT_MAIL_LOADER_COROUTINE);
		}
	}

	public void setFullBorderVisible(bool value)
	{
		FullBorderVisible = value;
	}

	private void MailOpenHandler(Data.MailReportEventData data)
	{
		if (_current == null)
		{
			return;
		}

		for (var i = 0; i < data.List.Count; i++)
		{
			var item = data.List[i];

			if (item.Key != _current.Key)
			{
				continue;
			}

			// Unsubscribes before marking the item full and calling ShowMail again, which then
			// takes the direct path.
			CoreBase.Server.Mail.MailOpen -= MailOpenHandler;
			item.IsFull = true;
			ShowMail(item);
			break;
		}
	}

	protected virtual void CreateDialog()
	{
		if (_current == null)
		{
			return;
		}
		if (_dialog != null)
		{
			_dialog.UpdateMail();
		}
	}

	#region Event handlers

	private void MailSelectedHandler(Data.MailData item)
	{
		ShowMail(item);
	}

	#endregion

	private void ToggleTabVisible(bool show)
	{
		if (_tab == null)
		{
			return;
		}

		_tab.SetTabsVisibility(show);
	}
}

