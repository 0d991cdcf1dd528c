// Stands in for the game server: the market's caravans to a clansman (act.mrt). The resources leave the sending
// city at once (rss.upd) on a ResourceTransport march (mrq, as Marches.cs runs marches) to the clansman's city;
// when it arrives the clansman's state gets them less the state's "marketFee" percent, and the caravan turns back
// and is home after as long again. A caravan turned back on its way (act.mrr) brings its load home.
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;
using static GameServer.LenientJson;

namespace GameServer
{
	public partial class Game
	{
		// MarchType.ResourceTransport and BuildingType.Market of the client.
		private const int MarchResourceTransport = 42;
		private const int BuildingMarket = 12;

		private void AddMarketHandlers (Dictionary<string, Action<Session, JsonObject>> handlers)
		{
			handlers["act.mrt"] = SendResources;
		}

		private void SendResources (Session session, JsonObject request)
		{
			int cityId = Int (request["cid"]);
			JsonObject city = City (cityId);
			if (city == null || Find (city["buildings"].AsArray (), "bid", JsonValue.Create (BuildingMarket)) == null) {
				Error (session, ErrorCityNotFound);
				return;
			}

			JsonObject member = Profile (Int (request["uid"]));
			JsonObject alliance = MyAlliance ();
			if (member == null || member == _state["user"] || alliance == null || Int (member["aln"]?["aid"]) != Int (alliance["aid"])) {
				Error (session, ErrorUserNotFound);
				return;
			}

			JsonNode sent = request["rss"] is JsonValue text ? LenientJson.Parse (Text (text)) : request["rss"];
			var load = new JsonArray ();
			var changed = new List<JsonNode> ();
			foreach (JsonNode entry in sent?.AsArray () ?? new JsonArray ()) {
				JsonObject resource = Find (city["resources"].AsArray (), "rid", entry["rid"]);
				long count = Long (entry["v"]);
				if (resource == null || count <= 0 || count > ResourceValue (resource)) {
					Error (session, ErrorParameters);
					return;
				}

				load.Add (new JsonObject { ["rid"] = Int (entry["rid"]), ["v"] = count });
			}

			if (load.Count == 0) {
				Error (session, ErrorParameters);
				return;
			}

			foreach (JsonNode entry in load) {
				JsonObject resource = Find (city["resources"].AsArray (), "rid", entry["rid"]);
				resource["v"] = ResourceValue (resource) - Long (entry["v"]);
				resource["at"] = Now;
				changed.Add (resource);
			}

			session.Send (Event ("rss.upd", "rss", changed.ToArray ()).With (cityId));
			JsonObject location = member["lcn"].AsObject ();
			var march = new JsonObject {
				["mid"] = MarchResourceTransport, ["did"] = MarchForward, ["h"] = false, ["unt"] = new JsonArray (), ["rss"] = load,
				["usr"] = Target (Int (location["lx"]), Int (location["ly"]), Int (location["kid"]))
			};
			StartTimer (session, "mrq", "mkk", cityId, march, Long (_state["durations"]["march"]));
			Ack (session, "act.mrt");
		}

		/// <summary>
		/// A caravan that arrives unloads in the clansman's state and turns back; one turned back on its way, or a
		/// capture coming home from its field, brings its load home to the city. False for any other march end, and for a caravan home.
		/// </summary>
		private bool DeliverResources (Session session, QueueTimer timer)
		{
			JsonObject march = timer.Entry;
			if (timer.Prefix != "mrq" || (Int (march["mid"]) != MarchResourceTransport && march["rss"] == null)) {
				return false;
			}

			if (Int (march["did"]) != MarchForward) {
				var returned = new List<JsonNode> ();
				JsonObject city = City (timer.CityId);
				foreach (JsonNode entry in march["rss"].AsArray ()) {
					JsonObject resource = Find (city["resources"].AsArray (), "rid", entry["rid"]);
					resource["v"] = ResourceValue (resource) + Long (entry["v"]);
					resource["at"] = Now;
					returned.Add (resource);
				}

				if (returned.Count > 0) {
					session.Send (Event ("rss.upd", "rss", returned.ToArray ()).With (timer.CityId));
				}

				return false;
			}

			JsonObject player = Player (Int (march["usr"]["uid"]));
			if (player != null) {
				if (player["resources"] == null) {
					player["resources"] = new JsonArray ();
				}

				JsonArray stores = player["resources"].AsArray ();
				foreach (JsonNode entry in march["rss"].AsArray ()) {
					JsonObject resource = Find (stores, "rid", entry["rid"]);
					if (resource == null) {
						resource = new JsonObject { ["rid"] = Int (entry["rid"]), ["v"] = 0 };
						stores.Add (resource);
					}

					long delivered = Long (entry["v"]) - (long)Math.Ceiling (Long (entry["v"]) * Number (_state["marketFee"]) / 100);
					resource["v"] = Long (resource["v"]) + delivered;
				}
			}

			march["did"] = MarchBackward;
			march["rss"] = new JsonArray ();
			timer.End = Now + timer.Total;
			session.Send (QueueEvent (timer, "upd"));
			return true;
		}
	}
}
