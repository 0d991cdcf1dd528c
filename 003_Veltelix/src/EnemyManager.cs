using Data;

/// <summary>
/// Asks the server for a player's statistics and hands them on when they come.
/// </summary>
public class EnemyManager : BaseManager
{
	public EnemyManager()
	{
		CoreBase.Server.Enemy.UserStatisticReceivedEvent += UserStatisticReceivedHandler;
	}

	public event ParameterHandler<UserStatistic> StatisticReceived;

	public void RequestStatistic(int userId)
	{
		CoreBase.Server.Enemy.RequestUserStatistic(userId);
	}

	public void RequestMyStatistics()
	{
		RequestStatistic(User.Id);
	}

	void UserStatisticReceivedHandler(UserStatistic data)
	{
		if (StatisticReceived != null)
			StatisticReceived(data);
	}
}
