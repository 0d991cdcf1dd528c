/*
 * Sends "act.stt" with the user id as "uid". When a "usr.stt" reply arrives, it raises
 * UserStatisticReceivedEvent with a UserStatistic built from the whole payload.
 */
using Data;
namespace Server
{
 public class EnemyPlugin : BasePlugin
 {
  public const string REQUEST_USER_STATISTIC = "act.stt";

  public const string USER_STATISTIC = "usr.stt";

  public event ParameterHandler<UserStatistic> UserStatisticReceivedEvent;

  public EnemyPlugin(ServerController server)
  {
   server.AddServerEventListener("usr.stt", UserStatisticReceived);
  }

  private void UserStatisticReceived(SocketEventData data)
  {
   // A reply arriving with no subscriber is discarded.
   if (this.UserStatisticReceivedEvent != null)
   {
    this.UserStatisticReceivedEvent(new UserStatistic(data.Data));
   }
  }

  public void RequestUserStatistic(int userId)
  {
   global::Server.RequestBuilder request = RequestBuilder.Build("act.stt").AddParam("uid", userId);
   SendAndWait(request);
  }
 }
}
