// Stands in for the game server: the titles (dignities) that the clan holding a kingdom's wonder gives. The wonder's
// state (act.wst → wns.upd) is its location's: its sid, and the clan of its owner (usr.aln). The titles are the
// state's "dignities"; a player's title stands in his profile's dgn (did), and so on his city's location.
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;
using static GameServer.LenientJson;

namespace GameServer
{
	public partial class Game
	{
		// LocationType of the server API.
		private const int LocationWonder = 10;

		private void AddDignityHandlers (Dictionary<string, Action<Session, JsonObject>> handlers)
		{
			handlers["act.wst"] = RequestWonderState;
			handlers["act.dga"] = (session, request) => SendDignities (session, "dga.add", true);
			handlers["act.dgu"] = (session, request) => SendDignities (session, "dgu.add", false);
			handlers["act.sdg"] = SetDignity;
		}

		private void RequestWonderState (Session session, JsonObject request)
		{
			foreach (JsonObject location in Locations (Int (request["kid"]))) {
				if (Int (location["lid"]) == LocationWonder) {
					session.Send (new JsonObject { ["e"] = "wns.upd", ["sid"] = Int (location["sid"]), ["sts"] = 0, ["aid"] = Int (location["usr"]?["aln"]?["aid"]) });
				}
			}

			Ack (session, "act.wst");
		}

		/// <summary>The titles with their holders (all), or those nobody holds (unused).</summary>
		private void SendDignities (Session session, string reply, bool all)
		{
			var list = new JsonArray ();
			foreach (int dignity in DignityIds ()) {
				JsonObject holder = DignityHolder (dignity);
				if (all || holder == null) {
					var entry = new JsonObject { ["did"] = dignity };
					if (holder != null) {
						entry["usr"] = holder.DeepClone ();
					}
					list.Add (entry);
				}
			}

			session.Send (new JsonObject { ["e"] = reply, ["dgn"] = list });
			Ack (session, reply == "dga.add" ? "act.dga" : "act.dgu");
		}

		/// <summary>act.sdg {uid, did}: the player gets the title nobody holds yet (dgn.add).</summary>
		private void SetDignity (Session session, JsonObject request)
		{
			JsonObject profile = Profile (Int (request["uid"]));
			int dignityId = Int (request["did"]);
			if (profile == null || DignityHolder (dignityId) != null || !DignityIds ().Contains (dignityId)) {
				Error (session, ErrorParameters);
				return;
			}

			profile["dgn"] = new JsonArray (new JsonObject { ["did"] = dignityId });
			if (profile["lcn"] is JsonObject city) {
				city["did"] = dignityId;
			}
			Ack (session, "act.sdg");
			session.Send (new JsonObject { ["e"] = "dgn.add", ["did"] = dignityId, ["usr"] = profile.DeepClone () });
		}

		private List<int> DignityIds ()
		{
			var ids = new List<int> ();
			foreach (JsonNode dignity in (_state["dignities"] ?? new JsonArray ()).AsArray ()) {
				ids.Add (Int (dignity));
			}

			return ids;
		}

		private JsonObject DignityHolder (int dignityId)
		{
			var profiles = new List<JsonNode> { _state["user"] };
			foreach (JsonNode player in _state["players"].AsArray ()) {
				profiles.Add (player["usr"]);
			}

			foreach (JsonNode profile in profiles) {
				foreach (JsonNode title in (profile["dgn"] ?? new JsonArray ()).AsArray ()) {
					if (Int (title["did"]) == dignityId) {
						return profile.AsObject ();
					}
				}
			}

			return null;
		}
	}
}
