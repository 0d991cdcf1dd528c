using System.Collections.Generic;
using Braredex.Vikings.Server.API;
using Data;

/// <summary>
/// The letters with the player whose mail tab holds this list: those so far when it opens, then
/// each as it comes while it is shown, oldest first whatever order they come in.
/// </summary>
public class PrivateMailMessageList : DynamicControl
{
	private Scroll _scroll;
	private readonly List<uint> _times = new List<uint>();

	public PrivateMailMessageList() : base("EmptyControl")
	{
	}

	private int OtherUserId
	{
		get
		{
			var owner = FindParent<EnemyPlayerMailControl>();
			return owner != null && owner.UserStatistic != null ? owner.UserStatistic.User.Id : 0;
		}
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		IsFlexibleWidth = IsFlexibleHeight = true;
		_scroll = AddChild(new Scroll());
		CoreBase.Server.Mail.MailAdd += MailAddHandler;
		// The letters so far come again, so the conversation loads when it opens.
		MailCounterData counter;
		if (CoreBase.Game.User.MailCounters.TryGetValue(MailGroup.LetterInbox, out counter) && counter.Count > 0)
			CoreBase.Server.Mail.RequestDialogs(MailGroup.LetterInbox, 0, counter.Count);
	}

	public override void Clean()
	{
		CoreBase.Server.Mail.MailAdd -= MailAddHandler;
		base.Clean();
	}

	private void MailAddHandler(MailReportEventData data)
	{
		int otherUserId = OtherUserId;
		foreach (ReportMailData mail in data.List)
		{
			if (mail.User == null || mail.User.Id != otherUserId)
				continue;
			if (mail.Group != MailGroup.LetterInbox)
				continue;
			int position = _times.FindLastIndex(time => time <= mail.Time) + 1;
			_times.Insert(position, mail.Time);
			_scroll.AddChild(new MessageBlock(mail.Message), position);
		}
	}
}
