// Stands in for the game server: the world map (kingdoms, sectors, location searches), other players (statistics,
// blacklist) and tasks, answered from the state file's kingdoms, players and locations (a player's hero with his armor, and
// his counselor, csl).
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;
using static GameServer.LenientJson;

namespace GameServer
{
	public partial class Game
	{
		// TaskStatus of the server API.
		private const int TaskActive = 2;
		private const int TaskCompleted = 3;
		// StatisticType.CommulativePlayTimeInSecs of the server API.
		private const int StatisticPlayTime = 220;
		// StatisticType.MaxPower and StatisticSpentOnConstruction of the server API, and of each resource (rid 1-5: wood,
		// stone, metal, food, silver) its WoodBuildUsed … and WoodUsed … (spent on buildings, and spent in all).
		private const int StatisticMaxPower = 31;
		private const int StatisticSpentOnConstruction = 343;
		private static readonly int[][] StatisticsResourceBuildUsed = { null, new[] { 418, 430 }, new[] { 360, 372 }, new[] { 287, 299 }, new[] { 226, 239 }, new[] { 314, 326 } };

		private void AddWorldHandlers (Dictionary<string, Action<Session, JsonObject>> handlers)
		{
			handlers["act.knd"] = RequestKingdoms;
			handlers["act.kns"] = RequestSectors;
			handlers["act.knt"] = RequestSectors;
			handlers["act.klc"] = RequestLocations;
			handlers["act.ksl"] = (session, request) => SearchLocations (session, request, "wld.lcn");
			handlers["act.ksl2"] = (session, request) => SearchLocations (session, request, "wld.lcn2");
			handlers["act.stt"] = RequestUserStatistic;
			handlers["act.bla"] = AddBlacklistUser;
			handlers["act.bld"] = RemoveBlacklistUsers;
			handlers["act.bll"] = LoadBlacklistUser;
			handlers["act.blu"] = UpdateBlacklistUser;
			handlers["act.tsa"] = ActivateTask;
			handlers["act.tsc"] = TakeTaskAward;
			handlers["act.tss"] = SpeedUpQueue;
			handlers["act.tca"] = CompleteAllTasks;
		}

		#region World

		/// <summary>Every location of the kingdom: the players' cities (their profile's lcn with the profile) and the state's locations.</summary>
		private List<JsonObject> Locations (int kingdomId)
		{
			var result = new List<JsonObject> ();
			var profiles = new List<JsonNode> { _state["user"] };
			foreach (JsonNode player in _state["players"].AsArray ()) {
				profiles.Add (player["usr"]);
			}

			foreach (JsonNode profile in profiles) {
				if (profile["lcn"] is JsonObject city && Int (city["kid"]) == kingdomId) {
					var location = (JsonObject)city.DeepClone ();
					var owner = (JsonObject)profile.DeepClone ();
					owner.Remove ("lcn");
					location["usr"] = owner;
					result.Add (location);
				}
			}

			foreach (JsonNode location in _state["locations"].AsArray ()) {
				if (Int (location["kid"]) == kingdomId) {
					var listed = (JsonObject)location.DeepClone ();
					// The throne tells since when it is held (sts): the reign of the current emperor.
					if (Int (listed["lid"]) == LocationThrone && Emperor () is JsonObject emperor) {
						listed["sts"] = Long (emperor["t"]);
					}

					result.Add (listed);
				}
			}

			return result;
		}

		private static JsonArray Within (List<JsonObject> locations, int x1, int x2, int y1, int y2)
		{
			var result = new JsonArray ();
			foreach (JsonObject location in locations) {
				int x = Int (location["lx"]);
				int y = Int (location["ly"]);
				if (x >= x1 && x <= x2 && y >= y1 && y <= y2) {
					result.Add (location);
				}
			}

			return result;
		}

		private void RequestKingdoms (Session session, JsonObject request)
		{
			session.Send (new JsonObject { ["e"] = "wld.knd", ["knd"] = _state["kingdoms"].DeepClone () });
			Ack (session, "act.knd");
		}

		/// <summary>A sector (x, y) holds the cells x*4..x*4+3 by y*8..y*8+7, as the client's KingdomManager reads them.</summary>
		private void RequestSectors (Session session, JsonObject request)
		{
			int kingdomId = Int (request["kid"]);
			List<JsonObject> locations = Locations (kingdomId);
			if (request["sec"] is JsonArray sectors) {
				foreach (JsonNode sector in sectors) {
					int x = Int (sector["x"]);
					int y = Int (sector["y"]);
					session.Send (new JsonObject {
						["e"] = "wld.upd", ["kid"] = kingdomId, ["sx"] = x, ["sy"] = y,
						["cs"] = Within (locations, x * 4, x * 4 + 3, y * 8, y * 8 + 7)
					});
				}
			}

			Ack (session, Text (request["e"]));
		}

		private void RequestLocations (Session session, JsonObject request)
		{
			int kingdomId = Int (request["kid"]);
			int x1 = Int (request["x1"]), x2 = Int (request["x2"]), y1 = Int (request["y1"]), y2 = Int (request["y2"]);
			session.Send (new JsonObject {
				["e"] = "knd.upd", ["kid"] = kingdomId, ["x1"] = x1, ["x2"] = x2, ["y1"] = y1, ["y2"] = y2,
				["cs"] = Within (Locations (kingdomId), x1, x2, y1, y2)
			});
			Ack (session, "act.klc");
		}

		/// <summary>Locations of the player's kingdom of the asked type(s), with a level between i and a.</summary>
		private void SearchLocations (Session session, JsonObject request, string reply)
		{
			int kingdomId = Int (_state["user"]["lcn"]["kid"]);
			var types = new HashSet<int> ();
			if (request["lid"] is JsonArray list) {
				foreach (JsonNode type in list) {
					types.Add (Int (type));
				}
			} else {
				types.Add (Int (request["lid"]));
			}

			int min = Int (request["i"]);
			int max = request["a"] == null ? int.MaxValue : Int (request["a"]);
			var found = new JsonArray ();
			foreach (JsonObject location in Locations (kingdomId)) {
				int level = Int (location.ContainsKey ("lv") ? location["lv"] : location["ll"]);
				if (types.Contains (Int (location["lid"])) && level >= min && level <= max) {
					found.Add (location);
				}
			}

			session.Send (new JsonObject { ["e"] = reply, ["kid"] = kingdomId, ["cs"] = found });
		}

		#endregion

		#region Other players

		private JsonObject Profile (int userId)
		{
			if (Int (_state["user"]["uid"]) == userId) {
				return _state["user"].AsObject ();
			}

			JsonObject player = Player (userId);
			return player == null ? null : player["usr"].AsObject ();
		}

		private JsonObject Player (int userId)
		{
			foreach (JsonNode player in _state["players"].AsArray ()) {
				if (Int (player["usr"]["uid"]) == userId) {
					return player.AsObject ();
				}
			}

			return null;
		}

		private void RequestUserStatistic (Session session, JsonObject request)
		{
			int userId = Int (request["uid"]);
			JsonObject profile = Profile (userId);
			if (profile == null) {
				Error (session, ErrorUserNotFound);
				return;
			}

			JsonObject player = Player (userId);
			JsonNode hero = player == null ? _state["cities"][0]["hero"] : player["her"];
			var statistic = new JsonObject {
				["e"] = "usr.stt", ["uid"] = userId, ["usr"] = profile.DeepClone (), ["her"] = hero?.DeepClone (),
				["vl"] = Int (profile["vl"]), ["lv"] = player == null ? Now : Long (player["lv"]),
				["stt"] = player != null ? (player["stt"] ?? new JsonArray ()).DeepClone () : OwnStatistics (), ["rtn"] = (player?["rtn"] ?? new JsonArray ()).DeepClone ()
			};
			// The player's active counselor, where he has one.
			if (player?["csl"] != null) {
				statistic["csl"] = player["csl"].DeepClone ();
			}

			session.Send (statistic);
			Ack (session, "act.stt");
		}

		/// <summary>The own player's counters: those of the state file and the time played since registration.</summary>
		private JsonArray OwnStatistics ()
		{
			var statistics = (JsonArray)(_state["statistics"] ?? new JsonArray ()).DeepClone ();
			statistics.Add (new JsonObject { ["sid"] = StatisticPlayTime, ["c"] = Now - Long (_state["registered"]) });
			return statistics;
		}

		/// <summary>The own player's counter of the statistic (the state's statistics), added at 0 when it has none.</summary>
		private JsonObject Statistic (int statisticId)
		{
			_state["statistics"] ??= new JsonArray ();
			JsonObject statistic = Find (_state["statistics"].AsArray (), "sid", statisticId);
			if (statistic == null) {
				statistic = new JsonObject { ["sid"] = statisticId, ["c"] = 0 };
				_state["statistics"].AsArray ().Add (statistic);
			}

			return statistic;
		}

		private void CountStatistic (int statisticId, double value)
		{
			JsonObject statistic = Statistic (statisticId);
			statistic["c"] = Number (statistic["c"]) + value;
		}

		private void AddBlacklistUser (Session session, JsonObject request)
		{
			int userId = Int (request["uid"]);
			JsonArray blacklist = _state["blacklist"].AsArray ();
			if (userId <= 0 || Find (blacklist, "uid", request["uid"]) != null) {
				Error (session, ErrorParameters);
				return;
			}

			var entry = new JsonObject {
				["uid"] = userId, ["n"] = Text (request["n"]), ["ph"] = Text (request["p"]), ["d"] = Text (request["d"]), ["f"] = Int (request["f"])
			};
			JsonObject profile = Profile (userId);
			if (profile?["lcn"] != null) {
				entry["lcn"] = profile["lcn"].DeepClone ();
			}

			blacklist.Add (entry);
			session.Send (Event ("blk.add", "blk", entry));
			Ack (session, "act.bla");
		}

		private void RemoveBlacklistUsers (Session session, JsonObject request)
		{
			JsonArray blacklist = _state["blacklist"].AsArray ();
			var removed = new List<JsonNode> ();
			if (request["ckk"] is JsonArray ids) {
				foreach (JsonNode id in ids) {
					JsonObject entry = Find (blacklist, "uid", id);
					if (entry != null) {
						blacklist.Remove (entry);
						removed.Add (entry);
					}
				}
			}

			session.Send (Event ("blk.del", "blk", removed.ToArray ()));
			Ack (session, "act.bld");
		}

		private void LoadBlacklistUser (Session session, JsonObject request)
		{
			JsonObject profile = Profile (Int (request["uid"]));
			if (profile == null) {
				Error (session, ErrorUserNotFound);
				return;
			}

			session.Send (new JsonObject { ["e"] = "blk.nfo", ["usr"] = profile.DeepClone () });
			Ack (session, "act.bll");
		}

		private void UpdateBlacklistUser (Session session, JsonObject request)
		{
			JsonObject entry = Find (_state["blacklist"].AsArray (), "uid", request["uid"]);
			if (entry == null) {
				Error (session, ErrorParameters);
				return;
			}

			entry["d"] = Text (request["d"]);
			session.Send (Event ("blk.upd", "blk", entry));
			Ack (session, "act.blu");
		}

		#endregion

		#region Tasks

		/// <summary>The task events carry the task class as cid: {e, cid, tsc: [tasks]}.</summary>
		private void SendTasks (Session session)
		{
			var classes = new SortedDictionary<int, List<JsonNode>> ();
			foreach (JsonNode task in _state["tasks"].AsArray ()) {
				int taskClass = Int (task["cid"]);
				if (!classes.ContainsKey (taskClass)) {
					classes[taskClass] = new List<JsonNode> ();
				}

				classes[taskClass].Add (TaskEntry (task.AsObject ()));
			}

			foreach (KeyValuePair<int, List<JsonNode>> pair in classes) {
				session.Send (Event ("tcc.add", "tsc", pair.Value.ToArray ()).With (pair.Key));
			}
		}

		/// <summary>A task as sent: an active one counts down on its timer, the others show their whole duration.</summary>
		private JsonObject TaskEntry (JsonObject task)
		{
			foreach (QueueTimer timer in _timers) {
				if (timer.Entry == task) {
					return QueueEvent (timer, "upd")["tsc"][0].AsObject ();
				}
			}

			var entry = (JsonObject)task.DeepClone ();
			entry["t"] = Int (task["sid"]) == TaskCompleted ? 0 : Long (task["d"]);
			entry["s"] = Long (task["d"]);
			return entry;
		}

		private void ActivateTask (Session session, JsonObject request)
		{
			JsonObject task = Find (_state["tasks"].AsArray (), "tid", request["tid"]);
			if (task == null || Int (task["sid"]) == TaskActive || Int (task["sid"]) == TaskCompleted) {
				Error (session, ErrorParameters);
				return;
			}

			task["sid"] = TaskActive;
			StartTimer (session, "tsc", "tid", Int (task["cid"]), task, Long (task["d"]), "upd");
			Ack (session, "act.tsa");
		}

		private void TakeTaskAward (Session session, JsonObject request)
		{
			JsonObject task = Find (_state["tasks"].AsArray (), "tid", request["tid"]);
			if (task == null || Int (task["sid"]) != TaskCompleted) {
				Error (session, ErrorParameters);
				return;
			}

			_state["tasks"].AsArray ().Remove (task);
			Award (session, task["prs"] as JsonArray);
			session.Send (Event ("tsc.rmv", "tsc", TaskEntry (task)).With (Int (task["cid"])));
			Ack (session, "act.tsc");
		}

		private void CompleteAllTasks (Session session, JsonObject request)
		{
			int taskClass = Int (request["tc"]);
			foreach (QueueTimer timer in _timers.ToArray ()) {
				if (timer.Prefix == "tsc" && timer.CityId == taskClass) {
					Complete (session, timer);
				}
			}

			Ack (session, "act.tca");
		}

		/// <summary>Gives the presents: items (iid, v) to the inventory, resources (rid, v) to the current city.</summary>
		private void Award (Session session, JsonArray presents)
		{
			if (presents == null) {
				return;
			}

			foreach (JsonNode present in presents) {
				long value = Long (present["v"]);
				if (Int (present["iid"]) > 0) {
					GiveItems (session, Int (present["iid"]), value);
				} else if (Int (present["rid"]) > 0) {
					JsonObject city = City (Int (_state["user"]["lcn"]["cid"])) ?? _state["cities"][0].AsObject ();
					JsonObject resource = Find (city["resources"].AsArray (), "rid", present["rid"]);
					if (resource != null) {
						resource["v"] = ResourceValue (resource) + value;
						resource["at"] = Now;
						session.Send (Event ("rss.upd", "rss", resource).With (Int (city["cid"])));
					}
				}
			}
		}

		#endregion
	}
}
