using Data;

/// <summary>
/// A letter opened from the letters tab: the conversation with its player (his letters and the
/// input to answer), loaded with his statistics when the letter opens.
/// </summary>
public class LetterMailDialog : MailDialog
{
	private EnemyPlayerMailControl _conversation;

	public LetterMailDialog() : base("EmptyControl")
	{
	}

	public override void UpdateMail()
	{
		base.UpdateMail();
		CoreBase.Game.EnemyManager.StatisticReceived -= StatisticReceivedHandler;
		CoreBase.Game.EnemyManager.StatisticReceived += StatisticReceivedHandler;
		CoreBase.Game.EnemyManager.RequestStatistic(MailData.User.Id);
	}

	public override void Clean()
	{
		CoreBase.Game.EnemyManager.StatisticReceived -= StatisticReceivedHandler;
		_conversation = null;
		base.Clean();
	}

	private void StatisticReceivedHandler(UserStatistic statistic)
	{
		if (MailData == null || statistic.User.Id != MailData.User.Id)
			return;
		CoreBase.Game.EnemyManager.StatisticReceived -= StatisticReceivedHandler;
		if (_conversation != null)
			_conversation.Clean();
		_conversation = AddChild(IoCSetup.Resolve<EnemyPlayerMailControl>(statistic));
	}
}
