/// <summary>
/// A base panel for the profile that takes the player's statistics from Data under "userStatistic"
/// or requests them from EnemyManager, then passes them to the subclass's FillPanel.
/// </summary>
public abstract class ProfileContent : BuildingContentControl
{
    // Objects
	protected TabControl		_tabControl;

    // Abstract methods
    protected abstract void FillPanel(Data.UserStatistic stats);

    // Methods
    protected ProfileContent(string prefabName = "EmptyControlWithBackground")
        : base(prefabName)
	{}
	
	#region Override
	public override void Clean()
	{
		base.Clean();
		
		// Detaches the handler in case the panel closes before the requested statistics arrive.
		CoreBase.Game.EnemyManager.StatisticReceived -= EnemyManager_StatisticReceived;
	}
	#endregion

    #region Override BuildingContentControl
    protected override void CreateControls()
    {
        base.CreateControls();

        // Uses the same key as CastleStatisticsContent.USER_STATISTIC_KEY, so statistics fetched
        // by either panel serve both.
        Data.UserStatistic stats = Data.Get<Data.UserStatistic>("userStatistic");
        if (stats == null)
        {
            CoreBase.Game.EnemyManager.StatisticReceived += EnemyManager_StatisticReceived;
            CoreBase.Game.EnemyManager.RequestMyStatistics();
        }
        else
            FillPanel(stats);
    }
    #endregion	

	#region Callbacks
	private void EnemyManager_StatisticReceived(Data.UserStatistic stats)
    {
        // Statistics of other players, asked for elsewhere, are not the profile's.
        if (stats.User.Id != CoreBase.Game.User.Id)
            return;

        // Unsubscribes after its own statistics arrive, so FillPanel runs once per request.
        CoreBase.Game.EnemyManager.StatisticReceived -= EnemyManager_StatisticReceived;

        Data.Set("userStatistic", stats);
        FillPanel(stats);
    }
	#endregion
}
