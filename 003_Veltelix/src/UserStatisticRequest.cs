/// <summary>
/// One-shot request for a player's statistics. A userId of 0 or a null callback ends it at once,
/// with no reply.
/// </summary>
public class UserStatisticRequest : DynamicControl.Request
{
  private readonly ParameterHandler<Data.UserStatistic> _response;
  private readonly int _userId;

  public UserStatisticRequest( int userId, ParameterHandler<Data.UserStatistic> response )
  {
    _response = response;
    _userId = userId;
    if( userId == 0 || _response == null )
    {
      Done();
      return;
    }

    CoreBase.Game.EnemyManager.StatisticReceived += StatisticReceived;
    CoreBase.Game.EnemyManager.RequestStatistic( userId );
  }

  public override void Done()
  {
    CoreBase.Game.EnemyManager.StatisticReceived -= StatisticReceived;
    base.Done();
  }

  /// <summary>
  /// Unsubscribes before calling back, so the callback can start a new request without this one
  /// also receiving its reply. Statistics of other players, asked for by other requests, are
  /// passed over.
  /// </summary>
  private void StatisticReceived( Data.UserStatistic data )
  {
    if( data.User.Id != _userId )
      return;
    Done();
    _response( data );
  }
}
