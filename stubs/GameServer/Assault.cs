// Stands in for the game server: the clan's joint onslaughts (rallies). A rally (act.aad) takes its units out of the
// city and gathers at its creator's city for the wait its timer id names in the state's "assaultTimers"; the player's
// rallies are kept for the run ("assaults") and listed again on act.aal (ass.add), each with its parties (ass.pas);
// a party that leaves (act.apc) brings its units home.
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;
using static GameServer.LenientJson;

namespace GameServer
{
	public partial class Game
	{
		// AssaultStatus of the server API.
		private const int AssaultJoining = 1;

		private void AddAssaultHandlers (Dictionary<string, Action<Session, JsonObject>> handlers)
		{
			handlers["act.aad"] = CreateAssault;
			handlers["act.aal"] = ListAssaults;
			handlers["act.apc"] = RemoveAssaultParty;
		}

		/// <summary>act.aad {cid, x, y, h, unt, tid}: the rally on the target at x, y, its creator's troop its first party.</summary>
		private void CreateAssault (Session session, JsonObject request)
		{
			int cityId = Int (request["cid"]);
			JsonObject city = City (cityId);
			JsonNode wait = _state["assaultTimers"]?[Int (request["tid"]).ToString ()];
			List<(JsonNode Id, long Count)> units = UnitList (request["unt"]);
			if (city == null || wait == null || Int (_state["user"]["aln"]?["aid"]) == 0 || !Enough (city["units"].AsArray (), units)) {
				Error (session, city == null ? ErrorCityNotFound : ErrorParameters);
				return;
			}

			var troop = new JsonArray ();
			long count = 0;
			foreach ((JsonNode id, long c) in units) {
				troop.Add (new JsonObject { ["uid"] = Int (id), ["c"] = c, ["t"] = c, ["s"] = c });
				count += c;
			}

			JsonArray assaults = (_state["assaults"] ??= new JsonArray ()).AsArray ();
			string assaultId = "as" + (assaults.Count + 1);
			var creator = (JsonObject)_state["user"].DeepClone ();
			int kingdomId = Int (creator["lcn"]?["kid"]);
			var assault = new JsonObject {
				["asid"] = assaultId, ["rmc"] = new JsonArray (), ["crt"] = creator, ["dst"] = Target (Int (request["x"]), Int (request["y"]), kingdomId),
				["mu"] = count, ["cu"] = count, ["mm"] = 5, ["cm"] = 1, ["tid"] = Int (request["tid"]), ["sid"] = AssaultJoining,
				["cts"] = Now, ["fts"] = Now + Long (wait), ["cus"] = Now,
				["pas"] = new JsonArray (new JsonObject {
					["mid"] = assaultId + "p1", ["usr"] = creator.DeepClone (), ["unt"] = troop, ["h"] = Bool (request["h"]),
					["did"] = MarchForward, ["cts"] = Now, ["fts"] = Now, ["cus"] = Now
				})
			};
			assaults.Add (assault);

			Ack (session, "act.aad");
			session.Send (Event ("unt.upd", "unt", Move (city["units"].AsArray (), units, -1)).With (cityId));
			SendAssaults (session, new[] { assault });
		}

		private void ListAssaults (Session session, JsonObject request)
		{
			var assaults = new List<JsonObject> ();
			foreach (JsonNode assault in (_state["assaults"] ?? new JsonArray ()).AsArray ()) {
				assaults.Add (assault.AsObject ());
			}

			SendAssaults (session, assaults);
			Ack (session, "act.aal");
		}

		/// <summary>act.apc {aid, cid, uid, mid}: the party leaves the rally and its units are home again; a rally left
		/// with no party is gone (ass.del), else its removed parties are told (ass.upd, rmc).</summary>
		private void RemoveAssaultParty (Session session, JsonObject request)
		{
			JsonArray assaults = (_state["assaults"] ?? new JsonArray ()).AsArray ();
			JsonObject assault = Find (assaults, "asid", request["aid"]);
			JsonObject party = assault == null ? null : Find (assault["pas"].AsArray (), "mid", request["mid"]);
			JsonObject city = City (Int (request["cid"]));
			if (party == null || city == null || Int (party["usr"]["uid"]) != Int (_state["user"]["uid"])) {
				Error (session, ErrorParameters);
				return;
			}

			assault["pas"].AsArray ().Remove (party);
			assault["rmc"].AsArray ().Add (new JsonObject { ["mid"] = party["mid"]?.DeepClone () });
			Ack (session, "act.apc");
			session.Send (Event ("unt.upd", "unt", Move (city["units"].AsArray (), UnitList (party["unt"]), 1)).With (Int (request["cid"])));
			if (assault["pas"].AsArray ().Count == 0) {
				assaults.Remove (assault);
				session.Send (new JsonObject { ["e"] = "ass.del", ["aid"] = assault["asid"]?.DeepClone () });
			} else {
				var entry = (JsonObject)assault.DeepClone ();
				entry.Remove ("pas");
				entry["e"] = "ass.upd";
				session.Send (entry);
			}
		}

		/// <summary>ass.add with the rallies, then ass.pas with each one's parties.</summary>
		private static void SendAssaults (Session session, IEnumerable<JsonObject> assaults)
		{
			var list = new JsonArray ();
			foreach (JsonObject assault in assaults) {
				var entry = (JsonObject)assault.DeepClone ();
				entry.Remove ("pas");
				list.Add (entry);
			}

			session.Send (new JsonObject { ["e"] = "ass.add", ["ass"] = list });
			foreach (JsonObject assault in assaults) {
				session.Send (new JsonObject { ["e"] = "ass.pas", ["aid"] = assault["asid"]?.DeepClone (), ["pas"] = assault["pas"]?.DeepClone () });
			}
		}
	}
}
