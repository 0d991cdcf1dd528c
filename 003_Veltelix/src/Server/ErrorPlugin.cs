/*
 * Listens for "act.err" and "usr.ban" messages and sends nothing. It raises Error with the integer
 * under "eid", or Banned with the integer under "r".
 */
using Braredex.Vikings.Server.API.User;
using Data;
namespace Server
{
 public class ErrorPlugin
 {
  public const string ErrorKey = "act.err";

  public const string BannedKey = "usr.ban";

  public event ParameterHandler<int> Error;

  public event ParameterHandler<BanReason> Banned;

  public ErrorPlugin(ServerController server)
  {
   server.AddServerEventListener("act.err", ErrorHandler);
   server.AddServerEventListener("usr.ban", BannedHandler);
  }

  private void ErrorHandler(SocketEventData data)
  {
   if (this.Error != null)
   {
    this.Error(data.GetInt("eid"));
   }
  }

  private void BannedHandler(SocketEventData data)
  {
   if (this.Banned != null)
   {
    // The cast does not check the value, so a number with no matching BanReason member still
    // reaches subscribers as an unnamed enum value.
    this.Banned((BanReason)data.GetInt("r"));
   }
  }
 }
}
