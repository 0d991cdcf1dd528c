// Stands in for the game server: the throne of the throne kingdom and those who held it. The state's "throneWinners"
// are the emperors, each at the throne's cell (x, y) with his profile (usr), the time he took it (t), how long he
// held it (cd) and whether his reign is over (ie). They are sent at login (cap.awl) and listed page by page on
// act.cwl (cap.cwl, with the total ttl).
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;
using static GameServer.LenientJson;

namespace GameServer
{
	public partial class Game
	{
		// LocationType of the server API.
		private const int LocationThrone = 47;

		private void AddThroneHandlers (Dictionary<string, Action<Session, JsonObject>> handlers)
		{
			handlers["act.cwl"] = RequestThroneWinners;
		}

		/// <summary>cap.awl: the emperors, of the throne kingdom.</summary>
		private void SendThroneWinners (Session session)
		{
			session.Send (new JsonObject { ["e"] = "cap.awl", ["kid"] = ThroneKingdomId (), ["win"] = ThroneWinners ().DeepClone () });
		}

		/// <summary>act.cwl {kid, lid, x, y, f, c}: c emperors from the f-th on.</summary>
		private void RequestThroneWinners (Session session, JsonObject request)
		{
			JsonArray winners = ThroneWinners ();
			var page = new JsonArray ();
			for (int i = Math.Max (0, Int (request["f"])); i < winners.Count && page.Count < Int (request["c"]); i++) {
				page.Add (winners[i].DeepClone ());
			}

			session.Send (new JsonObject { ["e"] = "cap.cwl", ["kid"] = Int (request["kid"]), ["ttl"] = winners.Count, ["win"] = page });
			Ack (session, "act.cwl");
		}

		private JsonArray ThroneWinners ()
		{
			return (_state["throneWinners"] ?? new JsonArray ()).AsArray ();
		}

		/// <summary>The kingdom of the throne's location.</summary>
		private int ThroneKingdomId ()
		{
			foreach (JsonNode location in _state["locations"].AsArray ()) {
				if (Int (location["lid"]) == LocationThrone) {
					return Int (location["kid"]);
				}
			}

			return 0;
		}
	}
}
