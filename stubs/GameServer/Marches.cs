// Stands in for the game server: the player's marches. A sent march takes its units out of the city and runs on
// the queue timers (mrq, keyed by mkk) for the state file's march duration; when it ends, or once it is turned
// back (act.mrr; on its way out also for the state's march return item or its gold, act.mac), the troop is home
// again and its units rejoin the city. The target is the location the state holds at the march's point, else an
// empty cell there. A capture that reaches a free field stays there gathering (Mining: the field shows its gatherer,
// lcn.upd), a reinforcement that reaches a clansman stays with him (Waiting: no longer a march, mrq.del, but a
// reinforcement, rnf.add), each for the state's "stay" duration or until called back; then the troop turns
// home, a capture with what it gathered ("gatherPerSecond" of the field's resource). A clansman's troop in the city (the
// city's "defence", def.add at login) stays until sent back (act.rnr) or the city moves.
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;
using static GameServer.LenientJson;

namespace GameServer
{
	public partial class Game
	{
		// MarchDirection of the server API.
		private const int MarchForward = 1;
		private const int MarchBackward = 4;
		private const int MarchWaiting = 2;
		private const int MarchMining = 3;
		// MarchType of the server API.
		private const int MarchTypeReinforce = 3;
		// LocationType of the server API: the fields run from wood to silver, as the resources do.
		private const int LocationEmpty = 1;
		private const int LocationWood = 4;
		private const int LocationSilver = 8;

		private void AddMarchHandlers (Dictionary<string, Action<Session, JsonObject>> handlers)
		{
			handlers["act.mra"] = SendMarch;
			handlers["act.mrr"] = ReturnMarch;
			handlers["act.mrs"] = SpeedUpQueue;
			handlers["act.mac"] = CancelMarch;
			handlers["act.rnr"] = ReturnDefence;
		}

		private void SendMarch (Session session, JsonObject request)
		{
			int cityId = Int (request["cid"]);
			JsonObject city = City (cityId);
			if (city == null) {
				Error (session, ErrorCityNotFound);
				return;
			}

			List<(JsonNode Id, long Count)> units = UnitList (request["unt"]);
			if (!Enough (city["units"].AsArray (), units)) {
				Error (session, ErrorParameters);
				return;
			}

			var troop = new JsonArray ();
			foreach ((JsonNode id, long count) in units) {
				troop.Add (new JsonObject { ["uid"] = Int (id), ["c"] = count, ["t"] = count, ["s"] = count });
			}

			JsonObject target = Target (Int (request["x"]), Int (request["y"]), Int (request["kid"]));
			int type = Int (request["mid"]);
			if ((type == MarchTypeAttack || type == MarchSpy) && StoppedByPeaceTreaty (session, request, target)) {
				return;
			}

			// The send is acknowledged first: the send screen closes on the answer, before the march shows.
			Ack (session, "act.mra");
			session.Send (Event ("unt.upd", "unt", Move (city["units"].AsArray (), units, -1)).With (cityId));
			var entry = new JsonObject {
				["mid"] = Int (request["mid"]), ["did"] = MarchForward, ["h"] = Bool (request["h"]), ["unt"] = troop,
				["usr"] = target, ["tut"] = Bool (request["tut"])
			};
			StartTimer (session, "mrq", "mkk", cityId, entry, Long (_state["durations"]["march"]));
			CompleteQuests (session, goal => goal["mt"] != null && Int (goal["mt"]) == Int (request["mid"]));
		}

		/// <summary>The tutorial's march (tut) turns back at its target and comes home as long again.</summary>
		private bool TurnAtTarget (Session session, QueueTimer timer)
		{
			if (timer.Prefix != "mrq" || !Bool (timer.Entry["tut"]) || Int (timer.Entry["did"]) != MarchForward) {
				return false;
			}

			timer.Entry["did"] = MarchBackward;
			timer.End = Now + timer.Total;
			session.Send (QueueEvent (timer, "upd"));
			return true;
		}

		/// <summary>The march turns back and takes as long to come home as it has been out.</summary>
		private void ReturnMarch (Session session, JsonObject request)
		{
			QueueTimer timer = FindTimer (request);
			if (timer == null || timer.Prefix != "mrq") {
				Error (session, ErrorQueueKey);
				return;
			}

			TurnBack (session, timer);
			Ack (session, "act.mrr");
		}

		/// <summary>A march still on its way out is called back for the state's march return item, or its price in gold (m).</summary>
		private void CancelMarch (Session session, JsonObject request)
		{
			QueueTimer timer = FindTimer (request);
			if (timer == null || timer.Prefix != "mrq" || Int (timer.Entry["did"]) != MarchForward) {
				Error (session, ErrorQueueKey);
				return;
			}

			if (PayForItem (session, request, Int (_state["marchReturnItem"]))) {
				TurnBack (session, timer);
				Ack (session, "act.mac");
			}
		}

		/// <summary>
		/// A march that has reached a free field it captures, or a clansman it reinforces, stays there (mrq.upd); one that
		/// has stayed its time turns home. False for any other march end.
		/// </summary>
		private bool Stays (Session session, QueueTimer timer)
		{
			JsonObject march = timer.Entry;
			int direction = Int (march["did"]);
			if (timer.Prefix != "mrq") {
				return false;
			}

			if (direction == MarchMining || direction == MarchWaiting) {
				TurnBack (session, timer);
				return true;
			}

			JsonNode target = march["usr"];
			int type = Int (march["mid"]);
			int field = Int (target["lcn"]["lid"]);
			int clan = Int (_state["user"]["aln"]?["aid"]);
			bool capture = type == MarchTypeAttack && target["uid"] == null && field >= LocationWood && field <= LocationSilver;
			bool reinforce = type == MarchTypeReinforce && clan != 0 && Int (target["aln"]?["aid"]) == clan;
			if (direction != MarchForward || !(capture || reinforce)) {
				return false;
			}

			march["did"] = capture ? MarchMining : MarchWaiting;
			timer.Total = Long (_state["durations"]["stay"]);
			timer.End = Now + timer.Total;
			if (reinforce) {
				// With the clansman the troop is a reinforcement of the city (rnf), no longer a march.
				session.Send (QueueEvent (timer, "del"));
				session.Send (Event ("rnf.add", "rnf", Reinforcement (march)).With (timer.CityId));
				return true;
			}

			// The field holds the player's gatherer (lcn.upd) and what the stay gathers (c).
			march["c"] = (long)(timer.Total * Number (_state["gatherPerSecond"]));
			SetGatherer (session, march, _state["user"]);
			session.Send (QueueEvent (timer, "upd"));
			return true;
		}

		/// <summary>The reinforcement a troop with a clansman is, keyed (rkk) as its march so that act.mrr calls it back.</summary>
		private static JsonObject Reinforcement (JsonObject march)
		{
			return new JsonObject { ["rkk"] = march["mkk"]?.DeepClone (), ["usr"] = march["usr"].DeepClone (), ["unt"] = march["unt"].DeepClone (), ["h"] = Bool (march["h"]) };
		}

		/// <summary>The state's field of the march gets the gatherer (with the march's key) or, with none, is free again, its guard gone (lcn.upd).</summary>
		private void SetGatherer (Session session, JsonObject march, JsonNode user)
		{
			JsonObject location = Field (march);
			if (location != null) {
				location.Remove ("usr");
				location.Remove ("mkk");
				if (user != null) {
					var owner = (JsonObject)user.DeepClone ();
					owner.Remove ("lcn");
					location["usr"] = owner;
					location["mkk"] = march["mkk"]?.DeepClone ();
				} else {
					location.Remove ("bst");
				}

				session.Send (new JsonObject { ["e"] = "lcn.upd", ["cs"] = new JsonArray (location.DeepClone ()) });
			}
		}

		/// <summary>The state's location at the march's target; null where the state has none.</summary>
		private JsonObject Field (JsonObject march)
		{
			JsonNode target = march["usr"]["lcn"];
			foreach (JsonNode location in _state["locations"].AsArray ()) {
				if (Int (location["lx"]) == Int (target["lx"]) && Int (location["ly"]) == Int (target["ly"]) && Int (location["kid"]) == Int (target["kid"])) {
					return location.AsObject ();
				}
			}

			return null;
		}

		/// <summary>act.rnr {cid, rkk}: the clansman's troop in the city goes home (def.del).</summary>
		private void ReturnDefence (Session session, JsonObject request)
		{
			JsonObject city = City (Int (request["cid"]));
			JsonObject defence = city?["defence"] is JsonArray list ? Find (list, "dkk", request["rkk"]) : null;
			if (defence == null) {
				Error (session, ErrorQueueKey);
				return;
			}

			city["defence"].AsArray ().Remove (defence);
			session.Send (Event ("def.del", "def", defence).With (Int (request["cid"])));
			Ack (session, "act.rnr");
		}

		private void TurnBack (Session session, QueueTimer timer)
		{
			long elapsed = timer.Total - Math.Max (0, timer.End - Now);
			int direction = Int (timer.Entry["did"]);
			if (direction == MarchMining || direction == MarchWaiting) {
				// From where it stayed the way home is a whole march; a capture brings what it gathered and frees the field.
				if (direction == MarchMining) {
					timer.Entry.Remove ("bst");
					int resource = Int (timer.Entry["usr"]["lcn"]["lid"]) - LocationWood + 1;
					timer.Entry["rss"] = new JsonArray (new JsonObject { ["rid"] = resource, ["v"] = (long)(elapsed * Number (_state["gatherPerSecond"])) });
					SetGatherer (session, timer.Entry, null);
				} else if (Int (timer.Entry["mid"]) == MarchTypeReinforce) {
					session.Send (Event ("rnf.del", "rnf", Reinforcement (timer.Entry)).With (timer.CityId));
				}

				elapsed = Long (_state["durations"]["march"]);
			}

			timer.Entry["did"] = MarchBackward;
			timer.Total = elapsed;
			timer.End = Now + elapsed;
			session.Send (QueueEvent (timer, "upd"));
		}

		/// <summary>The owner of the march's target, with the location under lcn, as the client reads a march's user.</summary>
		private JsonObject Target (int x, int y, int kingdomId)
		{
			foreach (JsonObject location in Locations (kingdomId)) {
				if (Int (location["lx"]) == x && Int (location["ly"]) == y) {
					JsonObject owner = location["usr"] is JsonObject user ? (JsonObject)user.DeepClone () : new JsonObject ();
					location.Remove ("usr");
					owner["lcn"] = location;
					return owner;
				}
			}

			return new JsonObject { ["lcn"] = new JsonObject { ["lid"] = LocationEmpty, ["lx"] = x, ["ly"] = y, ["kid"] = kingdomId } };
		}
	}
}
