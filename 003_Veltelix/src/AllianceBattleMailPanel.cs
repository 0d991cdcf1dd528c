/*
 * Hosts a list of alliance battle reports and a details view for one report, and switches between
 * them. ShowMail builds the details at once for a report already marked full. Otherwise it asks
 * the server for the full report and subscribes MailOpenHandler, and half a second later it shows
 * a wait animation over the list. When the matching report arrives, the handler unsubscribes and
 * calls ShowMail again with it. StopMailWaiter cancels a pending load: the event subscription, the
 * delayed call and the animation.
 */
using Data;
using UnityEngine;

public class AllianceBattleMailPanel : CaptionPanel
{
	/// <summary>
	/// Names the delayed call started in ShowMail so that StopMailWaiter can cancel it with
	/// Helper.StopWait.
	/// </summary>
	private const string WAIT_MAIL_LOADER_COROUTINE = "waiting_load_mail";

	private AllianceBattleMailList _list;
	private AllianceBattleMailDetails _details;
	private ReportMailData _current;
	private ImageWaitAnimationHelper.AnimationData _waitAnimation;

	public AllianceBattleMailPanel()
	{
	}

	/// <summary>
	/// With no details open and no load pending, it leaves through the base class. Otherwise it
	/// closes the details or cancels the wait, shows the list again, and returns true so the panel
	/// stays open.
	/// </summary>
	public override bool Back()
	{
		if (_details == null && _waitAnimation == null)
		{
			StopMailWaiter();
			return base.Back();
		}
		if (_details != null)
		{
			_details.Clean();
			_details = null;
		}
		_list.Visible = true;
		_list.Scroll.Visible = true;
		StopMailWaiter();
		return true;
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		DontCleanPanel = true;
		Caption = Language.Alliance_PlayerIn_BattlesOfClanParticipants_Screen.Win_Name;
		TopBorder();
		_list = AddChild(IoCSetup.Resolve<AllianceBattleMailList>());
		_list.Clicked += ReportClickedHandler;
	}

	protected void StopMailWaiter()
	{
		CoreBase.Server.Alliance.BattleMailOpen -= MailOpenHandler;
		Helper.StopWait(WAIT_MAIL_LOADER_COROUTINE);
		if (_waitAnimation != null)
		{
			ImageWaitAnimationHelper.StopAnimation(_waitAnimation);
		}
		_waitAnimation = null;
	}

	protected virtual void TopBorder() {}

	protected override void FrameUpdate()
	{
		base.FrameUpdate();
		// The prev/next buttons are refreshed every frame, but only while details are shown for a
		// report that is full.
		if (_list == null || _details == null || _current == null || !_current.IsFull)
		{
			return;
		}
		var prev = _list.GetPrev(_current);
		var next = _list.GetNext(_current);
		_details.UpdateNavigation(prev, next);
	}

	public override void Clean()
	{
		StopMailWaiter();
		base.Clean();
	}

	protected void ShowMail(MailData data)
	{
		var mail = data as ReportMailData;
		_current = mail;
		this.Data.Set("mail", _current);
		// A null mail also takes this branch; CreateDetails returns at once for null, so no
		// details are built.
		var hasFullMail = mail == null || mail.IsFull;
		if (hasFullMail)
		{
			LockUpdate(true);
			_list.Scroll.Visible = true;
			_list.Visible = false;
			CreateDetails(mail);
			StopMailWaiter();
			LockUpdate(false);
		}
		else
		{
			CoreBase.Server.Alliance.BattleMailOpen += MailOpenHandler;
			CoreBase.Server.Alliance.LoadBatleMail(data.Key);
			// If the report arrives within 0.5 s, the completed ShowMail calls StopMailWaiter,
			// which cancels this call, so the animation never appears.
			Helper.Wait(0.5f, delegate
				{
					_waitAnimation = ImageWaitAnimationHelper.StartAnimation(_list.Bg.UIWidget, Vector2.zero);	
					_list.Scroll.Visible = false;
				}, WAIT_MAIL_LOADER_COROUTINE, false);
		}
	}

	private void MailOpenHandler( AllianceBattleMailAddEventData data)
	{
		for (int i = 0; i < data.List.Count; ++i)
		{
			ReportMailData mail = data.List[i];
			// _current was set by ShowMail before it subscribed, so only the awaited report is
			// accepted.
			if (mail.Key != _current.Key)
			{
				continue;
			}
			CoreBase.Server.Alliance.BattleMailOpen -= MailOpenHandler;
			mail.IsFull = true;
			ShowMail(mail);
			break;
		}
	}

	private void CreateDetails(ReportMailData data)
	{
		if (data == null)
			return;
		_current = data;
		// The old view's handlers are removed before Clean, so a discarded details view can no
		// longer move the selection.
		if (_details != null)
		{
			_details.PrevClicked -= PrevClickedHandler;
			_details.NextClicked -= NextClickedHandler;
			_details.Clean();
		}
		_details = IoCSetup.Resolve<AllianceBattleMailDetails>(_current);
		_details.PrevClicked += PrevClickedHandler;
		_details.NextClicked += NextClickedHandler;
		AddChild(_details);
		Update();
	}

	private void ReportClickedHandler(MailData reportMailData)
	{
		ShowMail(reportMailData);
	}

	private void PrevClickedHandler()
	{
		if (_list == null || _details == null || _current == null)
			return;
		ShowMail(_list.GetPrev(_current));
	}
	
	private void NextClickedHandler()
	{
		if (_list == null || _details == null || _current == null)
			return;
		ShowMail(_list.GetNext(_current));
	}
	
}
