/*
 * The constructor takes the server controller but registers no listeners and stores nothing.
 */
namespace Server
{
  public class GlobalEventPlugin
 {
  public GlobalEventPlugin(ServerController server)
  {
  }
 }
}
