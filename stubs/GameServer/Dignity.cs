// Stands in for the game server: the titles (dignities) that the clan holding a kingdom's wonder gives. The wonder's
// state (act.wst → wns.upd) is its location's: its sid, and the clan of its owner (usr.aln). The titles are the
// state's "dignities"; a player's title stands in his profile's dgn (did), and so on his city's location. An attack
// or a rally that reaches a wonder wins it, as the stand-in's battles are won: the wonder is the attacker's, and
// so his clan's (lcn.upd, wns.upd), and its defenders (the location's "def", listed on act.wdf as wnd.def) are
// beaten; a clan that is gone loses it to the one that held it before.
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
		// WonderLocationState and MarchType of the server API.
		private const int WonderCaptured = 4;
		private const int MarchTypeAttack = 1;

		private void AddDignityHandlers (Dictionary<string, Action<Session, JsonObject>> handlers)
		{
			handlers["act.wst"] = RequestWonderState;
			handlers["act.wdf"] = RequestWonderDefenders;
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

		/// <summary>act.wdf {kid, x, y}: the troops defending the wonder (def), and all their units with the fraction of
		/// their owner (unf).</summary>
		private void RequestWonderDefenders (Session session, JsonObject request)
		{
			var defenders = new JsonArray ();
			var units = new JsonArray ();
			foreach (JsonObject location in Locations (Int (request["kid"]))) {
				if (Int (location["lid"]) == LocationWonder && Int (location["lx"]) == Int (request["x"]) && Int (location["ly"]) == Int (request["y"])) {
					foreach (JsonNode defender in (location["def"] ?? new JsonArray ()).AsArray ()) {
						defenders.Add (defender.DeepClone ());
						foreach (JsonNode unit in defender["unt"].AsArray ()) {
							var entry = (JsonObject)unit.DeepClone ();
							entry["fid"] = Int (defender["usr"]["fid"]);
							units.Add (entry);
						}
					}
				}
			}

			session.Send (new JsonObject { ["e"] = "wnd.def", ["def"] = defenders, ["unf"] = units });
			Ack (session, "act.wdf");
		}

		/// <summary>A march has reached its target: a rally's march ends the rally, and an attack of a player in a clan
		/// takes the wonder there.</summary>
		private void EndMarch (Session session, QueueTimer timer)
		{
			JsonObject march = timer.Entry;
			if (Int (march["did"]) != MarchForward) {
				return;
			}

			EndAssault (session, march);
			int type = Int (march["mid"]);
			JsonNode target = march["usr"]["lcn"];
			if ((type != MarchTypeAttack && type != MarchAssaultCreator && type != MarchAssaultMember) || Int (_state["user"]["aln"]?["aid"]) == 0) {
				return;
			}

			foreach (JsonNode location in _state["locations"].AsArray ()) {
				if (Int (location["lid"]) == LocationWonder && Int (location["lx"]) == Int (target["lx"]) && Int (location["ly"]) == Int (target["ly"])
					&& Int (location["kid"]) == Int (target["kid"])) {
					location["was"] ??= new JsonObject { ["usr"] = location["usr"]?.DeepClone (), ["sid"] = Int (location["sid"]), ["def"] = location["def"]?.DeepClone () };
					location["usr"] = _state["user"].DeepClone ();
					location["sid"] = WonderCaptured;
					location["def"] = new JsonArray ();
					session.Send (new JsonObject { ["e"] = "lcn.upd", ["cs"] = new JsonArray (location.DeepClone ()) });
					session.Send (new JsonObject { ["e"] = "wns.upd", ["sid"] = WonderCaptured, ["sts"] = 0, ["aid"] = Int (_state["user"]["aln"]["aid"]) });
				}
			}
		}

		/// <summary>The wonders of a clan that is gone are held again as before it took them.</summary>
		private void LoseWonders (Session session, JsonObject alliance)
		{
			foreach (JsonNode location in _state["locations"].AsArray ()) {
				if (location["was"] is JsonObject was && Int (location["usr"]?["aln"]?["aid"]) == Int (alliance["aid"])) {
					location["sid"] = Int (was["sid"]);
					location["usr"] = was["usr"]?.DeepClone ();
					location["def"] = was["def"]?.DeepClone () ?? new JsonArray ();
					location.AsObject ().Remove ("was");
					if (location["usr"] == null) {
						location.AsObject ().Remove ("usr");
					}
					session.Send (new JsonObject { ["e"] = "lcn.upd", ["cs"] = new JsonArray (location.DeepClone ()) });
				}
			}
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

		/// <summary>act.sdg {uid, did}: the player gets the title nobody holds yet (dgn.add), and his city on the map shows it (lcn.upd).</summary>
		private void SetDignity (Session session, JsonObject request)
		{
			JsonObject profile = Profile (Int (request["uid"]));
			int dignityId = Int (request["did"]);
			if (profile == null || DignityHolder (dignityId) != null || !DignityIds ().Contains (dignityId)) {
				Error (session, ErrorParameters);
				return;
			}

			profile["dgn"] = new JsonArray (new JsonObject { ["did"] = dignityId });
			Ack (session, "act.sdg");
			session.Send (new JsonObject { ["e"] = "dgn.add", ["did"] = dignityId, ["usr"] = profile.DeepClone () });
			if (profile["lcn"] is JsonObject city) {
				// The city shows the title until the state's dignity duration is over.
				city["did"] = dignityId;
				city["dt"] = Now + Long (_state["durations"]["dignity"]);
				var location = (JsonObject)city.DeepClone ();
				var owner = (JsonObject)profile.DeepClone ();
				owner.Remove ("lcn");
				location["usr"] = owner;
				session.Send (new JsonObject { ["e"] = "lcn.upd", ["cs"] = new JsonArray (location) });
			}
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
