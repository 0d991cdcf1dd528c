/*
 * Asks the alliance server for the defenders of a wonder at a point. The callback receives true
 * with the data on a reply, or false with null on a command-waiting error, and the request then
 * ends.
 */
using Data;
using UnityEngine;

public class WonderDefendersRequest : DynamicControl.Request
{
  private readonly Parameter2Handler<bool, ReinforceEventData> _response;

  public WonderDefendersRequest( Point point, Parameter2Handler<bool, ReinforceEventData> response )
  {
    _response = response;
    // With a missing point or callback, the request ends at once and nothing is subscribed or
    // sent.
    if( point == null || _response == null )
    {
      Done();
      return;
    }
    CoreBase.Server.Alliance.WonderDefendersListRecieve += DefendersRecieve;
    Server.BasePlugin.Waiting += WaitSendHandler;
    CoreBase.Server.Alliance.RequestWonderDefenders( point );
  }

  /// <summary>
  /// Only error notifications matter here. On an error, the callback receives false and null before
  /// cleanup.
  /// </summary>
  private void WaitSendHandler(string cmd, CommandWaitingType type, int error)
  {
    if( type != CommandWaitingType.Error )
      return;

    _response.Invoke( false, null );

    Done();
  }

  public override void Done()
  {
    CoreBase.Server.Alliance.WonderDefendersListRecieve -= DefendersRecieve;
    Server.BasePlugin.Waiting -= WaitSendHandler;
    base.Done();
  }

  /// <summary>
  /// Any defenders reply is accepted, because the point is not checked against the one requested.
  /// </summary>
  private void DefendersRecieve( ReinforceEventData data )
  {
    _response.Invoke( true, data );
    Done();
  }
}
