// Stands in for the game server's refusals: what the state file says the login meets. "loginError" (an act.err
// code: 3 token, 23 server not ready …) refuses the game login before gam.stt; "ban" (a ban reason, null for none)
// bans the player (usr.ban); "dropAfter" (seconds, 0 for never) closes the game connection that long after gam.stt.
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using static GameServer.LenientJson;

namespace GameServer
{
	public partial class Game
	{
		/// <summary>True when the state refuses the login or bans the player; the refusal is sent.</summary>
		private bool RefuseLogin (Session session)
		{
			if (Int (_state["loginError"]) != 0) {
				Error (session, Int (_state["loginError"]));
				return true;
			}

			if (_state["ban"] != null) {
				session.Send (new JsonObject { ["e"] = "usr.ban", ["r"] = Int (_state["ban"]) });
				return true;
			}

			return false;
		}

		private void DropLater (Session session)
		{
			int seconds = Int (_state["dropAfter"]);
			if (seconds > 0) {
				Task.Delay (seconds * 1000).ContinueWith (_ => session.Close ());
			}
		}
	}
}
