/*
 * Asks the server how many defenders are at a map point and passes the count to the callback. The
 * request ends when the matching reply arrives, or when a command-waiting error is reported, and
 * in that case the callback is not called.
 */
using Data;
using UnityEngine;

public class DefendersCountRequest : DynamicControl.Request
{
  private readonly Point _point;
  private readonly ParameterHandler<int> _response;

  public DefendersCountRequest( Point point, ParameterHandler<int> response )
  {
    _point    = point;
    _response = response;
    // With a missing point or callback, the request ends at once and nothing is subscribed or
    // sent.
    if( point == null || _response == null )
    {
      Done();
      return;
    }
    // The handlers are subscribed before the request is sent, so a fast reply is not missed.
    CoreBase.Server.Kingdom.DefendersCountEvent += DefendersCountEventHandler;
    Server.BasePlugin.Waiting += WaitSendHandler;
    CoreBase.Server.Kingdom.RequestDefendersCount( point );
  }

  private void WaitSendHandler(string cmd, CommandWaitingType type, int error)
  {
    if( type != CommandWaitingType.Error )
      return;

    Done();
  }

  /// <summary>
  /// Done unsubscribes both handlers. It can run more than once, for example after the early exit
  /// and again later.
  /// </summary>
  public override void Done()
  {
    CoreBase.Server.Kingdom.DefendersCountEvent -= DefendersCountEventHandler;
    Server.BasePlugin.Waiting -= WaitSendHandler;
    base.Done();
  }

  private void DefendersCountEventHandler( Point point, int count )
  {
    // Replies for other points, which belong to other requests, are ignored.
    if( point != _point ) 
      return;

    _response( count );
    Done();
  }
}
