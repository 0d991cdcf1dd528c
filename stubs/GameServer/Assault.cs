// Stands in for the game server: the clan's joint onslaughts (rallies). A rally (act.aad) takes its units out of the
// city and gathers at its creator's city for the wait its timer id names in the state's "assaultTimers"; the player's
// rallies are kept for the run ("assaults", with the clansmen's rallies of the state) and listed again on act.aal
// (ass.add) to the members of the creator's clan, each with its parties (ass.pas, again on act.aao); their count is
// ass.cnt (jc). A party that joins (act.aaj) leaves the city and stands in the rally at once (ass.pre), in a slot
// that a full rally (ass.osr) opens for the state's "assaultSlotItem" or its price in gold (with ex, or act.aex);
// a party that leaves (act.apc) brings its units home. The creator cancels the rally (act.asc: every party home)
// or sets it off (act.aas): each of the player's parties marches on the target (mrq), and the rally ends with
// the march (ass.del). A clansman's "rallyTroop" joins each rally the player calls and waits in his city (def.add
// with the rally's asid) until the rally is set off or called off (def.del), where the rally has room for it: a rally
// holds the state's "assaultMaxUnits" units (mu) in its slots (mm), and no troop joins past them.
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
		private const int AssaultAttack = 2;
		// MarchType of the server API.
		private const int MarchAssaultMember = 7;
		private const int MarchAssaultCreator = 8;
		// MarchDirection.CITY of the server API: a party that waits in the rally's city.
		private const int MarchInCity = 10;

		private void AddAssaultHandlers (Dictionary<string, Action<Session, JsonObject>> handlers)
		{
			handlers["act.aad"] = CreateAssault;
			handlers["act.aal"] = ListAssaults;
			handlers["act.apc"] = RemoveAssaultParty;
			handlers["act.aao"] = (session, request) => {
				JsonObject assault = ClanAssault (request["aid"]);
				if (assault != null) {
					session.Send (new JsonObject { ["e"] = "ass.pas", ["aid"] = assault["asid"]?.DeepClone (), ["pas"] = assault["pas"].DeepClone () });
				}
				Ack (session, "act.aao");
			};
			handlers["act.aaj"] = JoinAssault;
			handlers["act.aex"] = (session, request) => {
				JsonObject assault = ClanAssault (request["aid"]);
				if (assault == null || !ExtendAssault (session, assault, Bool (request["m"]))) {
					Error (session, ErrorParameters);
					return;
				}
				Ack (session, "act.aex");
				SendAssaultUpdate (session, assault);
			};
			handlers["act.aas"] = StartAssault;
			handlers["act.asc"] = CancelAssault;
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

			JsonObject target = Target (Int (request["x"]), Int (request["y"]), Int (_state["user"]["lcn"]?["kid"]));
			if (StoppedByPeaceTreaty (session, request, target)) {
				return;
			}

			var troop = new JsonArray ();
			long count = 0;
			foreach ((JsonNode id, long c) in units) {
				troop.Add (new JsonObject { ["uid"] = Int (id), ["c"] = c, ["t"] = c, ["s"] = c });
				count += c;
			}

			if (count > Long (_state["assaultMaxUnits"])) {
				Error (session, ErrorParameters);
				return;
			}

			JsonArray assaults = (_state["assaults"] ??= new JsonArray ()).AsArray ();
			string assaultId = "as" + (assaults.Count + 1);
			var creator = (JsonObject)_state["user"].DeepClone ();
			int kingdomId = Int (creator["lcn"]?["kid"]);
			var assault = new JsonObject {
				["asid"] = assaultId, ["rmc"] = new JsonArray (), ["crt"] = creator, ["dst"] = target,
				["mu"] = Long (_state["assaultMaxUnits"]), ["cu"] = count, ["mm"] = 5, ["cm"] = 1, ["tid"] = Int (request["tid"]), ["sid"] = AssaultJoining,
				["cts"] = Now, ["fts"] = Now + Long (wait), ["cus"] = Now,
				["pas"] = new JsonArray (new JsonObject {
					["mid"] = assaultId + "p1", ["usr"] = creator.DeepClone (), ["unt"] = troop, ["h"] = Bool (request["h"]),
					["did"] = MarchForward, ["cid"] = cityId, ["cts"] = Now, ["fts"] = Now, ["cus"] = Now
				})
			};
			assaults.Add (assault);

			Ack (session, "act.aad");
			session.Send (Event ("unt.upd", "unt", Move (city["units"].AsArray (), units, -1)).With (cityId));
			JoinClansmen (session, assault, city);
			SendAssaults (session, new[] { assault });
		}

		/// <summary>The clansmen with a "rallyTroop" join the player's rally: each troop is a party of it that waits in his
		/// city (MarchInCity, so that it counts towards the rally's start; the city's defence with the rally's asid, def.add)
		/// until the rally is set off or called off.</summary>
		private void JoinClansmen (Session session, JsonObject assault, JsonObject city)
		{
			int clan = Int (_state["user"]["aln"]?["aid"]);
			foreach (JsonNode player in _state["players"].AsArray ()) {
				if (player["rallyTroop"] is not JsonArray troop || Int (player["usr"]["aln"]?["aid"]) != clan) {
					continue;
				}

				long count = 0;
				foreach ((JsonNode _, long c) in UnitList (troop)) {
					count += c;
				}

				if (Long (assault["cu"]) + count > Long (assault["mu"]) || Int (assault["cm"]) >= Int (assault["mm"])) {
					continue;
				}

				JsonArray parties = assault["pas"].AsArray ();
				string key = Text (assault["asid"]) + "p" + (parties.Count + 1);
				parties.Add (new JsonObject {
					["mid"] = key, ["usr"] = player["usr"].DeepClone (), ["unt"] = troop.DeepClone (), ["h"] = false,
					["did"] = MarchInCity, ["cts"] = Now, ["fts"] = Now, ["cus"] = Now
				});
				assault["cu"] = Long (assault["cu"]) + count;
				assault["cm"] = Int (assault["cm"]) + 1;

				var defence = new JsonObject { ["dkk"] = key, ["asid"] = assault["asid"]?.DeepClone (), ["usr"] = player["usr"].DeepClone (), ["unt"] = troop.DeepClone () };
				(city["defence"] ??= new JsonArray ()).AsArray ().Add (defence);
				session.Send (Event ("def.add", "def", defence.DeepClone ()).With (Int (city["cid"])));
			}
		}

		/// <summary>The clansmen's troops that waited in the city for the rally (or the one of the party key) leave it (def.del).</summary>
		private void ReleaseClansmen (Session session, JsonObject assault, string key = null)
		{
			foreach (JsonNode city in _state["cities"].AsArray ()) {
				if (city["defence"] is not JsonArray list) {
					continue;
				}

				foreach (JsonNode defence in new List<JsonNode> (list)) {
					if (defence["asid"] != null && Text (defence["asid"]) == Text (assault["asid"]) && (key == null || Text (defence["dkk"]) == key)) {
						list.Remove (defence);
						session.Send (Event ("def.del", "def", defence.DeepClone ()).With (Int (city["cid"])));
					}
				}
			}
		}

		private void ListAssaults (Session session, JsonObject request)
		{
			SendAssaults (session, ClanAssaults ());
			Ack (session, "act.aal");
		}

		/// <summary>The rallies of the player's clan: those whose creator is of it.</summary>
		private List<JsonObject> ClanAssaults ()
		{
			var assaults = new List<JsonObject> ();
			int allianceId = Int (_state["user"]["aln"]?["aid"]);
			foreach (JsonNode assault in (_state["assaults"] ?? new JsonArray ()).AsArray ()) {
				if (allianceId != 0 && Int (assault["crt"]["aln"]?["aid"]) == allianceId) {
					assaults.Add (assault.AsObject ());
				}
			}

			return assaults;
		}

		private JsonObject ClanAssault (JsonNode id)
		{
			return ClanAssaults ().Find (assault => Text (assault["asid"]) == Text (id));
		}

		/// <summary>ass.cnt: how many rallies the player's clan holds.</summary>
		private void SendAssaultCount (Session session)
		{
			session.Send (new JsonObject { ["e"] = "ass.cnt", ["jc"] = ClanAssaults ().Count });
		}

		/// <summary>act.aaj {aid, cid, h, unt, ex, m}: the player's troop joins the rally in a free slot, or in one it opens
		/// (ex, for an item or gold with m); with no slot free the client is asked to open one (ass.osr).</summary>
		private void JoinAssault (Session session, JsonObject request)
		{
			JsonObject assault = ClanAssault (request["aid"]);
			int cityId = Int (request["cid"]);
			JsonObject city = City (cityId);
			List<(JsonNode Id, long Count)> units = UnitList (request["unt"]);
			long count = 0;
			foreach ((JsonNode _, long c) in units) {
				count += c;
			}

			if (assault == null || city == null || count == 0 || Int (assault["sid"]) != AssaultJoining || !Enough (city["units"].AsArray (), units)
				|| Long (assault["cu"]) + count > Long (assault["mu"])) {
				Error (session, city == null ? ErrorCityNotFound : ErrorParameters);
				return;
			}

			if (Int (assault["cm"]) >= Int (assault["mm"])) {
				if (!Bool (request["ex"])) {
					session.Send (new JsonObject { ["e"] = "ass.osr", ["aid"] = assault["asid"]?.DeepClone () });
					Ack (session, "act.aaj");
					return;
				}
				if (!ExtendAssault (session, assault, Bool (request["m"]))) {
					return;
				}
			}

			var troop = new JsonArray ();
			foreach ((JsonNode id, long c) in units) {
				troop.Add (new JsonObject { ["uid"] = Int (id), ["c"] = c, ["t"] = c, ["s"] = c });
			}

			JsonArray parties = assault["pas"].AsArray ();
			var party = new JsonObject {
				["mid"] = Text (assault["asid"]) + "p" + (parties.Count + assault["rmc"].AsArray ().Count + 1), ["usr"] = _state["user"].DeepClone (),
				["unt"] = troop, ["h"] = Bool (request["h"]), ["did"] = MarchForward, ["cid"] = cityId, ["cts"] = Now, ["fts"] = Now, ["cus"] = Now
			};
			parties.Add (party);
			assault["cu"] = Long (assault["cu"]) + count;
			assault["cm"] = Int (assault["cm"]) + 1;

			Ack (session, "act.aaj");
			session.Send (Event ("unt.upd", "unt", Move (city["units"].AsArray (), units, -1)).With (cityId));
			session.Send (new JsonObject { ["e"] = "ass.pas", ["aid"] = assault["asid"]?.DeepClone (), ["pas"] = new JsonArray (party.DeepClone ()) });
			session.Send (new JsonObject { ["e"] = "ass.pre", ["aid"] = assault["asid"]?.DeepClone (), ["uid"] = Int (_state["user"]["uid"]), ["mid"] = party["mid"]?.DeepClone () });
			// Arrived, it waits in the rally's city, as the parties listed to a details panel opened later tell.
			party["did"] = MarchInCity;
			SendAssaultUpdate (session, assault);
		}

		/// <summary>One more slot in the rally, for the slot item, or its price in gold with money.</summary>
		private bool ExtendAssault (Session session, JsonObject assault, bool money)
		{
			int itemId = Int (_state["assaultSlotItem"]);
			if (money ? !Spend (session, itemId, 1) : !TakeItems (session, itemId, 1)) {
				return false;
			}

			assault["mm"] = Int (assault["mm"]) + 1;
			return true;
		}

		/// <summary>act.aas {cid, aid}: the creator sets the rally off; each of the player's parties marches on the target,
		/// and the rally is under way (sid, its march's key mkk).</summary>
		private void StartAssault (Session session, JsonObject request)
		{
			JsonObject assault = ClanAssault (request["aid"]);
			if (assault == null || Int (assault["crt"]["uid"]) != Int (_state["user"]["uid"]) || Int (assault["sid"]) != AssaultJoining) {
				Error (session, ErrorParameters);
				return;
			}

			assault["sid"] = AssaultAttack;
			ReleaseClansmen (session, assault);
			assault["cts"] = Now;
			assault["fts"] = Now + Long (_state["durations"]["march"]);
			Ack (session, "act.aas");
			foreach (JsonNode party in assault["pas"].AsArray ()) {
				if (Int (party["usr"]["uid"]) == Int (_state["user"]["uid"])) {
					var march = new JsonObject {
						["mid"] = Text (party["mid"]) == Text (assault["asid"]) + "p1" ? MarchAssaultCreator : MarchAssaultMember, ["did"] = MarchForward,
						["h"] = Bool (party["h"]), ["unt"] = party["unt"].DeepClone (), ["usr"] = assault["dst"].DeepClone (), ["asid"] = assault["asid"]?.DeepClone ()
					};
					StartTimer (session, "mrq", "mkk", Int (party["cid"] ?? request["cid"]), march, Long (_state["durations"]["march"]));
					// The rally's key is its creator's march.
					assault["mkk"] ??= march["mkk"]?.DeepClone ();
				}
			}
			SendAssaultUpdate (session, assault);
		}

		/// <summary>A rally's march has ended: the rally is over (ass.del).</summary>
		private void EndAssault (Session session, JsonObject march)
		{
			JsonArray assaults = (_state["assaults"] ?? new JsonArray ()).AsArray ();
			JsonObject assault = march["asid"] == null ? null : Find (assaults, "asid", march["asid"]);
			if (assault != null) {
				assaults.Remove (assault);
				session.Send (new JsonObject { ["e"] = "ass.del", ["aid"] = assault["asid"]?.DeepClone () });
				SendAssaultCount (session);
			}
		}

		/// <summary>act.asc {cid, aid}: the creator calls the rally off; every party of the player is home again.</summary>
		private void CancelAssault (Session session, JsonObject request)
		{
			JsonObject assault = ClanAssault (request["aid"]);
			if (assault == null || Int (assault["crt"]["uid"]) != Int (_state["user"]["uid"]) || Int (assault["sid"]) != AssaultJoining) {
				Error (session, ErrorParameters);
				return;
			}

			_state["assaults"].AsArray ().Remove (assault);
			Ack (session, "act.asc");
			ReleaseClansmen (session, assault);
			foreach (JsonNode party in assault["pas"].AsArray ()) {
				int cityId = Int (party["cid"] ?? request["cid"]);
				if (Int (party["usr"]["uid"]) == Int (_state["user"]["uid"]) && City (cityId) is JsonObject city) {
					session.Send (Event ("unt.upd", "unt", Move (city["units"].AsArray (), UnitList (party["unt"]), 1)).With (cityId));
				}
			}
			session.Send (new JsonObject { ["e"] = "ass.del", ["aid"] = assault["asid"]?.DeepClone () });
			SendAssaultCount (session);
		}

		/// <summary>ass.upd: the rally without its parties.</summary>
		private static void SendAssaultUpdate (Session session, JsonObject assault)
		{
			var entry = (JsonObject)assault.DeepClone ();
			entry.Remove ("pas");
			entry["e"] = "ass.upd";
			session.Send (entry);
		}

		/// <summary>act.apc {aid, cid, uid, mid}: the party leaves the rally (the player's own, or any that its creator removes)
		/// and its units are home again (a clansman's leave the creator's city); a rally left
		/// with no party is gone (ass.del), else its removed parties and its lowered counts are told (ass.upd, rmc, cu, cm).</summary>
		private void RemoveAssaultParty (Session session, JsonObject request)
		{
			JsonArray assaults = (_state["assaults"] ?? new JsonArray ()).AsArray ();
			JsonObject assault = Find (assaults, "asid", request["aid"]);
			JsonObject party = assault == null ? null : Find (assault["pas"].AsArray (), "mid", request["mid"]);
			JsonObject city = City (Int (request["cid"]));
			bool mine = party != null && Int (party["usr"]["uid"]) == Int (_state["user"]["uid"]);
			if (party == null || city == null || !mine && Int (assault["crt"]["uid"]) != Int (_state["user"]["uid"])) {
				Error (session, ErrorParameters);
				return;
			}

			assault["pas"].AsArray ().Remove (party);
			assault["rmc"].AsArray ().Add (new JsonObject { ["mid"] = party["mid"]?.DeepClone () });
			foreach ((JsonNode _, long c) in UnitList (party["unt"])) {
				assault["cu"] = Long (assault["cu"]) - c;
			}
			assault["cm"] = Int (assault["cm"]) - 1;
			Ack (session, "act.apc");
			if (mine) {
				session.Send (Event ("unt.upd", "unt", Move (city["units"].AsArray (), UnitList (party["unt"]), 1)).With (Int (request["cid"])));
			} else {
				ReleaseClansmen (session, assault, Text (party["mid"]));
			}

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
