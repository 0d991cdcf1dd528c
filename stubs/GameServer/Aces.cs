// Stands in for the game server: the aces of the pantheon as the client's AcesPlugin asks for them (activating,
// upgrading on a timer, cancelling), answered from the state file and kept for the run. The state's "aces" are the
// player's ("a" active, "t"/"s" the time left and the whole of the active time), "aceActiveTime" how long an
// activated ace stays active and "aceUpgradeTime" how long an upgrade takes, in seconds.
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;
using System.Threading;
using static GameServer.LenientJson;

namespace GameServer
{
	public partial class Game
	{
		private readonly Dictionary<string, Timer> _aceUpgrades = new Dictionary<string, Timer> ();

		private void AddAceHandlers (Dictionary<string, Action<Session, JsonObject>> handlers)
		{
			handlers["act.aac"] = ActivateAce;
			handlers["act.aup"] = UpgradeAce;
			handlers["act.auc"] = CancelAceUpgrade;
		}

		private void ActivateAce (Session session, JsonObject request)
		{
			JsonObject ace = Find (_state["aces"].AsArray (), "aid", request["aid"]);
			if (ace == null || Int (ace["l"]) < 1) {
				Error (session, ErrorParameters);
				return;
			}

			// One ace is active at a time: activating one ends the other.
			foreach (JsonNode other in _state["aces"].AsArray ()) {
				if (other != ace && Bool (other["a"])) {
					other["a"] = false;
					session.Send (AceEvent ("ace.upd", other.AsObject (), Int (request["cid"])));
				}
			}

			ace["a"] = true;
			ace["t"] = Long (_state["aceActiveTime"]);
			ace["s"] = Long (_state["aceActiveTime"]);
			session.Send (AceEvent ("ace.upd", ace, Int (request["cid"])));
			Ack (session, "act.aac");
		}

		/// <summary>The ace's next level comes when the upgrade's time is up; an ace the player lacks gets its first.</summary>
		private void UpgradeAce (Session session, JsonObject request)
		{
			int cityId = Int (request["cid"]);
			JsonObject ace = Find (_state["aces"].AsArray (), "aid", request["id"]);
			if (ace == null) {
				ace = new JsonObject { ["aid"] = Int (request["id"]), ["l"] = 0, ["a"] = false, ["t"] = 0, ["s"] = 0 };
				_state["aces"].AsArray ().Add (ace);
			}

			string key = "ace" + NextKey ();
			long seconds = Long (_state["aceUpgradeTime"]);
			var queued = new JsonObject { ["pid"] = key, ["aid"] = Int (ace["aid"]), ["l"] = Int (ace["l"]) + 1, ["t"] = seconds, ["s"] = seconds };
			session.Send (AceEvent ("ace.uqa", queued, cityId));
			Ack (session, "act.aup");
			_aceUpgrades[key] = new Timer (_ => {
				lock (_gate) {
					if (_aceUpgrades.Remove (key) && _gameSession != null && _gameSession.Connected) {
						ace["l"] = Int (ace["l"]) + 1;
						_gameSession.Send (AceEvent ("ace.uqr", queued, cityId));
						_gameSession.Send (AceEvent ("ace.upd", ace, cityId));
					}
				}
			}, null, seconds * 1000, Timeout.Infinite);
		}

		private void CancelAceUpgrade (Session session, JsonObject request)
		{
			string key = Text (request["pid"]);
			if (!_aceUpgrades.Remove (key, out Timer timer)) {
				Error (session, ErrorQueueKey);
				return;
			}

			timer.Dispose ();
			session.Send (new JsonObject { ["e"] = "ace.uqr", ["pid"] = key, ["cid"] = Int (request["cid"]) });
			Ack (session, "act.auc");
		}

		private static JsonObject AceEvent (string name, JsonObject ace, int cityId)
		{
			var message = (JsonObject)ace.DeepClone ();
			message["e"] = name;
			message["cid"] = cityId;
			return message;
		}
	}
}
