// Stands in for the game server: the mail box (lists, reading, removing, sending), contacts, quests (completed by
// play as the state's goals say, closed by the client with their reward) and the city's moves on the map, answered
// from the state file and kept for the run.
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;
using static GameServer.LenientJson;

namespace GameServer
{
	public partial class Game
	{
		// MailGroup and MailType of the server API.
		private const int MailPrivate = 2;
		private const int MailLetterInbox = 4;
		private const int MailReports = 6;
		private const int MailBattle = 3;
		private const int MailSpyFail = 6;
		// MarchType, SpyFailReason, and the BattleMailType and BattleResultType names the client's reports read.
		private const int MarchSpy = 2;
		private const int SpyFailEmptyLocation = 4;
		private const int SpyFailWithoutUser = 5;
		private const int BattleAttackerResults = 13;
		private const int BattleAttackerSpying = 15;
		private const int BattleVictory = 1;
		private const int ThroneActivator = 67; // the competition that opens the throne kingdom (CompetitionsType.KingdomThroneActivator)

		private int _mailKey;

		private void AddMailHandlers (Dictionary<string, Action<Session, JsonObject>> handlers)
		{
			handlers["act.mls"] = ListMails;
			handlers["act.mlr"] = ReadMails;
			handlers["act.mld"] = RemoveMails;
			handlers["act.mlo"] = OpenMail;
			handlers["act.msh"] = OpenMail;
			handlers["act.mps"] = SendMail;
			handlers["act.cnl"] = LoadContact;
			handlers["act.cnr"] = UpdateContact;
			handlers["act.qsc"] = CloseQuest;
			handlers["act.ctr"] = MoveCity;
			handlers["act.ctk"] = MoveCity;
			handlers["act.ctb"] = MoveCity;
			handlers["act.etu"] = MoveCity;
		}

		#region Mail

		/// <summary>mlc.upd {mlc: [{gid, t: total, u: unread}]} for the groups given, or for every group holding mail.</summary>
		private JsonObject MailCounters (params int[] groups)
		{
			var counters = new SortedDictionary<int, (int Total, int Unread)> ();
			foreach (int group in groups) {
				counters[group] = (0, 0);
			}

			foreach (JsonNode mail in _state["mails"].AsArray ()) {
				int group = Int (mail["gid"]);
				if (groups.Length > 0 && !counters.ContainsKey (group)) {
					continue;
				}

				counters.TryGetValue (group, out (int Total, int Unread) counter);
				counters[group] = (counter.Total + 1, counter.Unread + (Bool (mail["u"]) ? 1 : 0));
			}

			var list = new JsonArray ();
			foreach (KeyValuePair<int, (int Total, int Unread)> pair in counters) {
				list.Add (new JsonObject { ["gid"] = pair.Key, ["t"] = pair.Value.Total, ["u"] = pair.Value.Unread });
			}

			return new JsonObject { ["e"] = "mlc.upd", ["mlc"] = list };
		}

		private List<JsonObject> Mails (JsonObject request, string keyField)
		{
			var keys = new HashSet<string> ();
			if (request[keyField] is JsonArray array) {
				foreach (JsonNode key in array) {
					keys.Add (Text (key));
				}
			} else if (request[keyField] != null) {
				keys.Add (Text (request[keyField]));
			}

			var result = new List<JsonObject> ();
			foreach (JsonNode mail in _state["mails"].AsArray ()) {
				if (keys.Contains (Text (mail["mkk"]))) {
					result.Add (mail.AsObject ());
				}
			}

			return result;
		}

		/// <summary>A page of a group's mails, newest first: s is the first index, c the count.</summary>
		private void ListMails (Session session, JsonObject request)
		{
			int group = Int (request["gid"]);
			var mails = new List<JsonObject> ();
			foreach (JsonNode mail in _state["mails"].AsArray ()) {
				if (Int (mail["gid"]) == group) {
					mails.Add (mail.AsObject ());
				}
			}

			mails.Sort ((first, second) => Long (second["tm"]).CompareTo (Long (first["tm"])));
			int start = Math.Max (0, Int (request["s"]));
			int count = Math.Max (0, Math.Min (Int (request["c"]), mails.Count - start));
			session.Send (Event ("mal.add", "mal", mails.GetRange (Math.Min (start, mails.Count), count).ToArray ()));
			Ack (session, "act.mls");
		}

		private void ReadMails (Session session, JsonObject request)
		{
			foreach (JsonObject mail in Mails (request, "mkk")) {
				mail["u"] = false;
			}

			session.Send (MailCounters (Int (request["gid"])));
			Ack (session, "act.mlr");
		}

		private void RemoveMails (Session session, JsonObject request)
		{
			List<JsonObject> removed = Mails (request, "mkk");
			foreach (JsonObject mail in removed) {
				_state["mails"].AsArray ().Remove (mail);
			}

			session.Send (Event ("mal.del", "mal", removed.ToArray ()));
			session.Send (MailCounters (Int (request["gid"])));
			Ack (session, "act.mld");
		}

		private void OpenMail (Session session, JsonObject request)
		{
			List<JsonObject> mails = Mails (request, "mkk");
			if (mails.Count == 0) {
				Error (session, ErrorParameters);
				return;
			}

			mails[0]["u"] = false;
			session.Send (Event ("mal.opn", "mal", mails[0]));
			session.Send (MailCounters (Int (mails[0]["gid"])));
			Ack (session, Text (request["e"]));
		}

		/// <summary>The sent letter joins the letters (the group the client reads them from), addressed to its recipient.</summary>
		private void SendMail (Session session, JsonObject request)
		{
			JsonObject recipient = Profile (Int (request["uid"]));
			if (recipient == null) {
				Error (session, ErrorUserNotFound);
				return;
			}

			var mail = new JsonObject {
				["mkk"] = MailKey (), ["gid"] = MailLetterInbox, ["tid"] = MailPrivate, ["u"] = false, ["tm"] = Now,
				["tl"] = Text (request["tl"]), ["ms"] = Text (request["m"]), ["usr"] = recipient.DeepClone ()
			};
			_state["mails"].AsArray ().Add (mail);
			session.Send (Event ("mal.add", "mal", mail));
			session.Send (MailCounters (MailLetterInbox));
			Ack (session, "act.mps");
		}

		/// <summary>A mail key that no mail of the state holds, counted apart from the other keys.</summary>
		private string MailKey ()
		{
			string key;
			do {
				key = "m" + ++_mailKey;
			} while (Find (_state["mails"].AsArray (), "mkk", key) != null);

			return key;
		}

		/// <summary>
		/// A march that reached its target brings its report: a battle won against the target, or a spy report on
		/// the player there, with the troop's units; spying where no player lives fails.
		/// </summary>
		private void ReportMarch (Session session, QueueTimer timer)
		{
			JsonObject march = timer.Entry;
			if (timer.Prefix != "mrq" || Int (march["did"]) != MarchForward) {
				return;
			}
			if (Int (march["mid"]) == MarchHeroMonster) {
				HitMonster (session, timer);
				return;
			}

			JsonNode target = march["usr"].DeepClone ();
			bool spy = Int (march["mid"]) == MarchSpy;
			var mail = new JsonObject { ["mkk"] = MailKey (), ["gid"] = MailReports, ["u"] = true, ["tm"] = Now, ["usr"] = target };
			if (spy && target["uid"] == null) {
				mail["tid"] = MailSpyFail;
				mail["fid"] = Int (target["lcn"]["lid"]) == LocationEmpty ? SpyFailEmptyLocation : SpyFailWithoutUser;
			} else {
				var units = new JsonArray ();
				foreach (JsonNode unit in march["unt"].AsArray ()) {
					units.Add (new JsonObject { ["uid"] = Int (unit["uid"]), ["t"] = Long (unit["c"]), ["s"] = Long (unit["c"]), ["d"] = 0, ["r"] = 0 });
				}

				mail["tid"] = MailBattle;
				mail["bid"] = spy ? BattleAttackerSpying : BattleAttackerResults;
				mail["rid"] = BattleVictory;
				mail["atc"] = new JsonObject { ["usr"] = _state["user"].DeepClone (), ["unt"] = units };
				mail["def"] = new JsonObject { ["usr"] = target.DeepClone (), ["unt"] = new JsonArray () };
			}

			_state["mails"].AsArray ().Add (mail);
			session.Send (Event ("mal.add", "mal", mail));
			session.Send (MailCounters (MailReports));
		}

		#endregion

		#region Contacts and quests

		private void LoadContact (Session session, JsonObject request)
		{
			JsonObject profile = Profile (Int (request["uid"]));
			if (profile == null) {
				Error (session, ErrorUserNotFound);
				return;
			}

			session.Send (new JsonObject { ["e"] = "cnt.nfo", ["usr"] = profile.DeepClone () });
			Ack (session, "act.cnl");
		}

		/// <summary>Changes a contact's description; a player not yet among the contacts is added.</summary>
		private void UpdateContact (Session session, JsonObject request)
		{
			JsonArray contacts = _state["contacts"].AsArray ();
			JsonObject contact = Find (contacts, "uid", request["uid"]);
			string name = "cnt.upd";
			if (contact == null) {
				JsonObject profile = Profile (Int (request["uid"]));
				if (profile == null) {
					Error (session, ErrorUserNotFound);
					return;
				}

				contact = new JsonObject { ["uid"] = Int (profile["uid"]), ["n"] = Text (profile["fn"]), ["f"] = Int (profile["fid"]), ["ph"] = Text (profile["ph"]) };
				contacts.Add (contact);
				name = "cnt.add";
			}

			contact["d"] = Text (request["d"]);
			session.Send (Event (name, "cnt", contact));
			Ack (session, "act.cnr");
		}

		/// <summary>A quest is closed; one that play completed gives its reward (its goal's prs).</summary>
		private void CloseQuest (Session session, JsonObject request)
		{
			var quest = new JsonObject { ["qid"] = Int (request["qid"]) };
			JsonArray closed = _state["quests"]["closed"].AsArray ();
			if (Find (closed, "qid", quest["qid"]) == null) {
				closed.Add (quest);
			}

			JsonObject completed = Find (_state["quests"]["completed"].AsArray (), "qid", quest["qid"]);
			if (completed != null) {
				_state["quests"]["completed"].AsArray ().Remove (completed);
				Award (session, Find (QuestGoals (), "qid", quest["qid"])?["prs"] as JsonArray);
			}

			session.Send (Event ("qsd.add", "qsd", quest));
			Ack (session, "act.qsc");
		}

		private JsonArray QuestGoals ()
		{
			return _state["quests"]["goals"] as JsonArray ?? new JsonArray ();
		}

		/// <summary>The quests whose goal what the player did meets are completed (qsc.add), once.</summary>
		private void CompleteQuests (Session session, Func<JsonNode, bool> met)
		{
			foreach (JsonNode goal in QuestGoals ()) {
				JsonArray completed = _state["quests"]["completed"].AsArray ();
				if (!met (goal) || Find (completed, "qid", goal["qid"]) != null || Find (_state["quests"]["closed"].AsArray (), "qid", goal["qid"]) != null) {
					continue;
				}

				var quest = new JsonObject { ["qid"] = Int (goal["qid"]) };
				completed.Add (quest);
				session.Send (Event ("qsc.add", "qsc", quest.DeepClone ()));
			}
		}

		#endregion

		#region City moves

		/// <summary>Moves the city to x, y (and kid, when given) on the map: its position and the profile's location.</summary>
		private void MoveCity (Session session, JsonObject request)
		{
			int cityId = request["cid"] == null ? Int (_state["user"]["lcn"]["cid"]) : Int (request["cid"]);
			JsonObject city = City (cityId);
			if (city == null) {
				Error (session, ErrorCityNotFound);
				return;
			}

			int kingdomId = request["kid"] == null ? Int (city["kid"]) : Int (request["kid"]);
			int x = Int (request["x"]), y = Int (request["y"]);
			foreach (JsonObject location in Locations (kingdomId)) {
				if (Int (location["lx"]) == x && Int (location["ly"]) == y) {
					Error (session, ErrorParameters);
					return;
				}
			}

			// The teleport takes the state's teleport item, or with m the price in gold of the one bought instead.
			if (Text (request["e"]) == "act.ctr" && !PayForItem (session, request, Int (_state[Bool (request["m"]) ? "teleportBuyItem" : "teleportItem"]))) {
				return;
			}
			// A move into another kingdom in its battle takes the kingdoms battle teleporter, into the throne kingdom the throne
			// teleporter, or its price in gold; the throne's leaves the city's phantom at home for the throne's time (ct the
			// competition that opened it).
			JsonObject phantom = null;
			if (Text (request["e"]) == "act.ctb" && !PayForItem (session, request, Int (_state[kingdomId == ThroneKingdomId () ? "throneTeleportItem" : "kingdomTeleportItem"]))) {
				return;
			}
			if (Text (request["e"]) == "act.ctb" && kingdomId == ThroneKingdomId ()) {
				phantom = new JsonObject { ["x"] = Int (city["x"]), ["y"] = Int (city["y"]), ["kid"] = Int (city["kid"]), ["ct"] = ThroneActivator };
			}

			city["x"] = x;
			city["y"] = y;
			city["kid"] = kingdomId;
			JsonNode own = _state["user"]["lcn"];
			session.Send (new JsonObject { ["e"] = "cty.upd", ["cid"] = cityId, ["x"] = x, ["y"] = y, ["kid"] = kingdomId });
			if (phantom != null) {
				city["phn"] = phantom;
				session.Send (new JsonObject { ["e"] = "phn.upd", ["phn"] = phantom.DeepClone () });
			} else if (city["phn"] != null && Int (city["phn"]["kid"]) == kingdomId) {
				// Back in its home kingdom, the city has no phantom.
				city.Remove ("phn");
				session.Send (new JsonObject { ["e"] = "phn.del" });
			}
			if (Int (own["cid"]) == cityId) {
				// The map's cells: the place left is empty, the new one the player's city.
				var left = new JsonObject { ["lid"] = LocationEmpty, ["lx"] = Int (own["lx"]), ["ly"] = Int (own["ly"]), ["kid"] = Int (own["kid"]) };
				own["lx"] = x;
				own["ly"] = y;
				own["kid"] = kingdomId;
				var moved = new JsonArray (left);
				foreach (JsonObject location in Locations (kingdomId)) {
					if (Int (location["lx"]) == x && Int (location["ly"]) == y) {
						moved.Add (location);
					}
				}
				session.Send (new JsonObject { ["e"] = "lcn.upd", ["cs"] = moved });
			}

			Ack (session, Text (request["e"]));
		}

		#endregion
	}
}
