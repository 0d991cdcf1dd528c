// Stands in for the game server: the requests whose screens wait for an event. Each event is built from the
// request's own fields and the player's state, and what the request changes is kept for the run. Queues (unit
// training, hospital recovery, research, construction, demolition, tasks) run on timers that complete on their own;
// a speed-up uses items, from the inventory or bought with gold at the state file's prices. Purchases of the bank
// (act.gpp, act.gpp2, act.azp, act.asp*, act.fpp …) are only acknowledged: no purchase is ever confirmed.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json.Nodes;
using System.Threading;
using static GameServer.LenientJson;

namespace GameServer
{
	public partial class Game
	{
		private const int ErrorItemNotFound = 106;
		// CityError: a city short of a price, a plot whose construction runs.
		private const int ErrorCityResourceNotEnough = 205;
		private const int ErrorBuildingConstructing = 215;

		// The items a player's rename and avatar change take (or buy, when the request says "m").
		private const int RenameItemId = 10;
		private const int AvatarItemId = 99;

		// ObtainType.Money: a research learnt, or units healed or resurrected, for gold.
		private const int ObtainMoney = 2;

		// The game dictionary the client reads (a copy beside the stand-in): the times and gold prices of its levels.
		private static readonly Lazy<JsonObject> GameDictionary = new Lazy<JsonObject> (
			() => (JsonObject)LenientJson.Parse (File.ReadAllText (Path.Combine (AppContext.BaseDirectory, "dictionary.json"))));

		private static readonly string[] QueueKeyFields = { "tkk", "ekk", "ckk", "dkk", "lkk", "qkk", "tid", "mkk", "ikk" };

		private readonly List<QueueTimer> _timers = new List<QueueTimer> ();

		/// <summary>A queue entry counting down: the key field names the entry, Prefix its events (utq.add …).</summary>
		private sealed class QueueTimer
		{
			public string Prefix;
			public string KeyField;
			public int CityId;
			public JsonObject Entry;
			public long End;
			public long Total;
			// The events' name where it isn't Prefix (the resurrection queue, rcq, of lrr entries).
			public string Event;
		}

		private Dictionary<string, Action<Session, JsonObject>> CreateHandlers ()
		{
			var handlers = new Dictionary<string, Action<Session, JsonObject>> {
				// User
				["act.unm"] = ChangeName,
				["act.uph"] = ChangeAvatar,
				["act.frc"] = ChangeFraction,
				["act.bvm"] = SetBankViewMode,
				["act.ust"] = SaveSettings,
				["act.tou"] = SetTermsOfUseVersion,
				["act.urm"] = DeleteProfile,
				["act.bka"] = AddBookmark,
				["act.bku"] = UpdateBookmark,
				["act.bkd"] = RemoveBookmark,
				// Units
				["act.uta"] = TrainUnits,
				["act.utd"] = CancelQueue,
				["act.uts"] = SpeedUpQueue,
				["act.und"] = RemoveUnits,
				["act.wla"] = (session, request) => MoveUnits (session, request, "units", "hidden"),
				["act.wld"] = (session, request) => MoveUnits (session, request, "hidden", "units"),
				// Hospital
				["act.lzr"] = RecoverUnits,
				["act.lzd"] = KillWounded,
				["act.lzs"] = SpeedUpQueue,
				["act.lzn"] = CancelQueue,
				["act.rcv"] = ResurrectUnits,
				// Research
				["act.rsa"] = (session, request) => LearnResearch (session, request, false),
				["act.rsu"] = (session, request) => LearnResearch (session, request, true),
				["act.rss"] = SpeedUpQueue,
				["act.rsc"] = CancelQueue,
				["act.rsm"] = CompleteQueue,
				// Buildings
				["act.bda"] = Build,
				["act.bdd"] = DeleteBuilding,
				["act.bds"] = SpeedUpQueue,
				["act.dss"] = SpeedUpQueue,
				["act.bdn"] = CompleteQueue,
				// Items and hero
				["act.itb"] = BuyItem,
				["act.itu"] = UseItem,
				["act.itbu"] = BuyAndUseItem,
				["act.hrn"] = RenameHero
			};
			AddWorldHandlers (handlers);
			AddMailHandlers (handlers);
			AddMarchHandlers (handlers);
			AddMonsterHandlers (handlers);
			AddAssaultHandlers (handlers);
			AddDignityHandlers (handlers);
			AddThroneHandlers (handlers);
			AddHeroHandlers (handlers);
			AddCounselorHandlers (handlers);
			AddAllianceHandlers (handlers);
			AddEventHandlers (handlers);
			AddAceHandlers (handlers);
			AddEquipmentHandlers (handlers);
			AddBankHandlers (handlers);
			AddSocialHandlers (handlers);
			AddGymHandlers (handlers);
			AddMarketHandlers (handlers);
			AddShieldHandlers (handlers);
			return handlers;
		}

		#region User

		private void ChangeName (Session session, JsonObject request)
		{
			string name = Text (request["fn"]);
			if (string.IsNullOrWhiteSpace (name)) {
				Error (session, ErrorParameters);
				return;
			}

			if (!PayForItem (session, request, RenameItemId)) {
				return;
			}

			_state["user"]["fn"] = name;
			session.Send (new JsonObject { ["e"] = "act.unm", ["fn"] = name });
		}

		private void ChangeAvatar (Session session, JsonObject request)
		{
			string photo = Text (request["ph"]);
			if (!PayForItem (session, request, AvatarItemId)) {
				return;
			}

			_state["user"]["ph"] = photo;
			session.Send (new JsonObject { ["e"] = "act.uph", ["uph"] = photo });
		}

		private void ChangeFraction (Session session, JsonObject request)
		{
			int old = Int (_state["user"]["fid"]);
			int fraction = Int (request["fid"]);
			_state["user"]["fid"] = fraction;
			session.Send (new JsonObject { ["e"] = "frc.chg", ["oid"] = old, ["nid"] = fraction });
			Ack (session, "act.frc");
		}

		private void SetBankViewMode (Session session, JsonObject request)
		{
			_state["bankViewMode"] = Int (request["vm"]);
			session.Send (new JsonObject { ["e"] = "bnk.vmd", ["vm"] = Int (request["vm"]) });
			Ack (session, "act.bvm");
		}

		private void SaveSettings (Session session, JsonObject request)
		{
			_state["settings"] = Text (request["us"]);
			Ack (session, "act.ust");
		}

		private void SetTermsOfUseVersion (Session session, JsonObject request)
		{
			_state["termsOfUseVersion"] = Long (request["v"]);
			Ack (session, "act.tou");
		}

		/// <summary>The profile goes back to the state file's; the client restarts on the ack and logs in anew.</summary>
		private void DeleteProfile (Session session, JsonObject request)
		{
			_state = (JsonObject)_initial.DeepClone ();
			_timers.Clear ();
			_tokens.Clear ();
			Ack (session, "act.urm");
		}

		private void AddBookmark (Session session, JsonObject request)
		{
			int kingdomId = Int (request["kid"]);
			var bookmark = new JsonObject {
				["bkk"] = int.Parse (NextKey ()),
				["bt"] = Int (request["bt"]),
				["n"] = Text (request["n"]),
				["m"] = Text (request["m"]),
				["kid"] = kingdomId,
				["usr"] = new JsonObject { ["lcn"] = new JsonObject { ["lx"] = Int (request["x"]), ["ly"] = Int (request["y"]), ["kid"] = kingdomId } }
			};
			_state["bookmarks"].AsArray ().Add (bookmark);
			session.Send (Event ("bkm.add", "bkm", bookmark));
			Ack (session, "act.bka");
		}

		private void UpdateBookmark (Session session, JsonObject request)
		{
			JsonObject bookmark = Find (_state["bookmarks"].AsArray (), "bkk", request["bkk"]);
			if (bookmark == null) {
				Error (session, ErrorParameters);
				return;
			}

			bookmark["bt"] = Int (request["bt"]);
			bookmark["m"] = Text (request["m"]);
			session.Send (Event ("bkm.upd", "bkm", bookmark));
			Ack (session, "act.bku");
		}

		private void RemoveBookmark (Session session, JsonObject request)
		{
			JsonObject bookmark = Find (_state["bookmarks"].AsArray (), "bkk", request["bkk"]);
			if (bookmark == null) {
				Error (session, ErrorParameters);
				return;
			}

			_state["bookmarks"].AsArray ().Remove (bookmark);
			session.Send (Event ("bkm.del", "bkm", bookmark));
			Ack (session, "act.bkd");
		}

		#endregion

		#region Units

		private void TrainUnits (Session session, JsonObject request)
		{
			int cityId = Int (request["cid"]);
			long count = Long (request["c"]);
			if (City (cityId) == null) {
				Error (session, ErrorCityNotFound);
				return;
			}

			if (count <= 0 || Int (request["uid"]) <= 0) {
				Error (session, ErrorParameters);
				return;
			}

			// Trained for resources, the units' price is taken from the city.
			JsonObject unit = Find (GameDictionary.Value["units"].AsArray (), "unitId", request["uid"]);
			if (Int (request["oid"]) == ObtainResources && !PayResources (session, cityId, unit?["obtainsContainer"].AsObject (), count)) {
				return;
			}

			var entry = new JsonObject { ["uid"] = Int (request["uid"]), ["c"] = count };
			StartTimer (session, "utq", "tkk", cityId, entry, Long (_state["durations"]["unit"]) * count);
			Ack (session, "act.uta");
		}

		private void RemoveUnits (Session session, JsonObject request)
		{
			int cityId = Int (request["cid"]);
			JsonObject city = City (cityId);
			JsonObject unit = city == null ? null : Find (city["units"].AsArray (), "uid", request["uid"]);
			long count = Long (request["c"]);
			if (unit == null || count <= 0 || count > Long (unit["c"])) {
				Error (session, ErrorParameters);
				return;
			}

			unit["c"] = Long (unit["c"]) - count;
			session.Send (Event ("unt.upd", "unt", unit).With (cityId));
			session.Send (Event ("rss.upd", "rss", Upkeep (city)).With (cityId));
			Ack (session, "act.und");
		}

		/// <summary>Hides units in the wall (units to hidden) or brings them back (hidden to units).</summary>
		private void MoveUnits (Session session, JsonObject request, string from, string to)
		{
			int cityId = Int (request["cid"]);
			JsonObject city = City (cityId);
			if (city == null) {
				Error (session, ErrorCityNotFound);
				return;
			}

			List<(JsonNode Id, long Count)> moves = UnitList (request["unt"]);
			if (!Enough (city[from].AsArray (), moves)) {
				Error (session, ErrorParameters);
				return;
			}

			JsonNode[] taken = Move (city[from].AsArray (), moves, -1);
			JsonNode[] given = Move (city[to].AsArray (), moves, 1);
			session.Send (Event ("unt.upd", "unt", from == "units" ? taken : given).With (cityId));
			session.Send (Event ("wll.upd", "unt", from == "units" ? given : taken).With (cityId));
			Ack (session, Text (request["e"]));
		}

		/// <summary>Reads the units of a request: [{uid, c}], {uid: c}, or either written as a JSON string.</summary>
		private static List<(JsonNode Id, long Count)> UnitList (JsonNode units)
		{
			var result = new List<(JsonNode Id, long Count)> ();
			if (units is JsonValue text) {
				units = LenientJson.Parse (Text (text));
			}

			if (units is JsonArray array) {
				foreach (JsonNode unit in array) {
					result.Add ((unit["uid"], Long (unit["c"])));
				}
			} else if (units is JsonObject map) {
				foreach (KeyValuePair<string, JsonNode> pair in map) {
					result.Add ((JsonValue.Create (pair.Key), Long (pair.Value)));
				}
			}

			return result;
		}

		private static bool Enough (JsonArray list, List<(JsonNode Id, long Count)> units)
		{
			foreach ((JsonNode id, long count) in units) {
				JsonObject unit = Find (list, "uid", id);
				if (unit == null || count <= 0 || count > Long (unit["c"])) {
					return false;
				}
			}

			return units.Count > 0;
		}

		/// <summary>Adds (sign 1) or takes (sign -1) the units to or from the list; returns the changed entries.</summary>
		private static JsonNode[] Move (JsonArray list, List<(JsonNode Id, long Count)> units, int sign)
		{
			var changed = new List<JsonNode> ();
			foreach ((JsonNode id, long count) in units) {
				JsonObject unit = Find (list, "uid", id);
				if (unit == null) {
					unit = new JsonObject { ["uid"] = Int (id), ["c"] = 0 };
					list.Add (unit);
				}

				unit["c"] = Long (unit["c"]) + sign * count;
				changed.Add (unit);
			}

			return changed.ToArray ();
		}

		private void RecoverUnits (Session session, JsonObject request)
		{
			QueueUnits (session, request, "wounded", null);
		}

		private void ResurrectUnits (Session session, JsonObject request)
		{
			QueueUnits (session, request, "fallen", "rcq");
		}

		/// <summary>
		/// The city's wounded (healed: lzr, the recovery queue lrr) or fallen units (resurrected: rcv, the resurrection
		/// queue rcq, of lrr entries) go into the queue and join the city's units when it ends.
		/// </summary>
		private void QueueUnits (Session session, JsonObject request, string list, string queueEvent)
		{
			int cityId = Int (request["cid"]);
			JsonObject city = City (cityId);
			List<(JsonNode Id, long Count)> units = UnitList (request["unt"]);
			if (city == null || city[list] == null || !Enough (city[list].AsArray (), units)) {
				Error (session, ErrorParameters);
				return;
			}

			var queued = new JsonArray ();
			long total = 0;
			long price = 0;
			var costs = new Dictionary<int, long> ();
			foreach ((JsonNode id, long count) in units) {
				queued.Add (new JsonObject { ["uid"] = Int (id), ["c"] = count });
				total += count;
				// For gold each unit costs the gold price of its hospital costs (the dictionary's lazaretCosts), else their resources.
				JsonObject unit = Find (GameDictionary.Value["units"].AsArray (), "unitId", id);
				price += LevelPrice (unit?["lazaretCosts"].AsObject ()) * count;
				foreach (JsonNode obtain in unit?["lazaretCosts"]?["obtains"]?.AsArray () ?? new JsonArray ()) {
					foreach (JsonNode cost in Int (obtain["obtainType"]) == 19 ? obtain["prices"].AsArray () : new JsonArray ()) {
						if (Int (cost["type"]) == 3) {
							costs[Int (cost["resourceType"])] = costs.GetValueOrDefault (Int (cost["resourceType"])) + Long (cost["value"]) * count;
						}
					}
				}
			}

			var prices = new JsonArray ();
			foreach (KeyValuePair<int, long> cost in costs) {
				prices.Add (new JsonObject { ["type"] = 3, ["value"] = cost.Value, ["resourceType"] = cost.Key });
			}

			var resources = new JsonObject { ["obtains"] = new JsonArray (new JsonObject { ["obtainType"] = 19, ["prices"] = prices }) };
			if (Int (request["oid"]) == ObtainMoney ? !PayGold (session, price) : !PayResources (session, cityId, resources)) {
				return;
			}

			JsonNode[] left = Move (city[list].AsArray (), units, -1);
			if (queueEvent == null) {
				session.Send (Event ("lzr.upd", "unt", left).With (cityId));
			} else {
				SendFallen (session, cityId, left);
			}

			StartTimer (session, "lrr", "lkk", cityId, new JsonObject { ["unt"] = queued }, Long (_state["durations"]["recovery"]) * total, eventName: queueEvent);
			Ack (session, Text (request["e"]));
		}

		/// <summary>The changed fallen units: those none is left of are gone from the list (rcv.del), the others updated (rcv.upd).</summary>
		private void SendFallen (Session session, int cityId, JsonNode[] changed)
		{
			var gone = new List<JsonNode> ();
			var left = new List<JsonNode> ();
			foreach (JsonNode unit in changed) {
				(Long (unit["c"]) > 0 ? left : gone).Add (unit);
			}

			foreach (JsonNode unit in gone) {
				City (cityId)["fallen"].AsArray ().Remove (unit);
			}

			if (gone.Count > 0) {
				session.Send (Event ("rcv.del", "unt", gone.ToArray ()).With (cityId));
			}

			if (left.Count > 0) {
				session.Send (Event ("rcv.upd", "unt", left.ToArray ()).With (cityId));
			}
		}

		private void KillWounded (Session session, JsonObject request)
		{
			// The resurrection screen sends act.lzd too, with no count: its units are not the hospital's.
			if (request["cnt"] == null) {
				Ack (session, "act.lzd");
				return;
			}

			int cityId = Int (request["cid"]);
			JsonObject city = City (cityId);
			var units = new List<(JsonNode Id, long Count)> { (request["uid"], Long (request["cnt"])) };
			if (city == null || !Enough (city["wounded"].AsArray (), units)) {
				Error (session, ErrorParameters);
				return;
			}

			session.Send (Event ("lzr.upd", "unt", Move (city["wounded"].AsArray (), units, -1)).With (cityId));
			Ack (session, "act.lzd");
		}

		#endregion

		#region Research and buildings

		/// <summary>Learns a research not learnt yet (act.rsa) or upgrades one learnt (act.rsu) by a level.</summary>
		private void LearnResearch (Session session, JsonObject request, bool upgrade)
		{
			int researchId = Int (request["rid"]);
			JsonObject research = Find (_state["researches"].AsArray (), "rid", request["rid"]);
			int level = (research == null ? 0 : Int (research["l"])) + 1;
			if (researchId <= 0 || (level > 1) != upgrade) {
				Error (session, ErrorParameters);
				return;
			}

			var entry = new JsonObject { ["rid"] = researchId, ["l"] = level };
			JsonObject levelInfo = Level ("researches", "researchType", researchId, level);
			// For gold the level's price is paid and the research is learnt at once.
			if (Int (request["oid"]) == ObtainMoney) {
				if (!PayGold (session, LevelPrice (levelInfo))) {
					return;
				}

				JsonObject learnt = Entry (_state["researches"].AsArray (), "rid", entry, out bool created, "rid");
				learnt["l"] = level;
				session.Send (Event (created ? "rsc.add" : "rsc.upd", "rsc", learnt));
				Ack (session, Text (request["e"]));
				return;
			}

			// For resources the level's price is taken from the player's city.
			if (!PayResources (session, Int (_state["cities"][0]["cid"]), levelInfo)) {
				return;
			}

			StartTimer (session, "rsq", "ekk", 0, entry, LevelTime (levelInfo, Long (_state["durations"]["research"]) * level));
			Ack (session, Text (request["e"]));
		}

		/// <summary>Builds on an empty placement, or upgrades the building standing on it by one level.</summary>
		private void Build (Session session, JsonObject request)
		{
			int cityId = Int (request["cid"]);
			JsonObject city = City (cityId);
			if (city == null) {
				Error (session, ErrorCityNotFound);
				return;
			}

			// A plot is built or upgraded once at a time.
			foreach (QueueTimer timer in _timers) {
				if (timer.Prefix == "blq" && timer.CityId == cityId && Int (timer.Entry["pid"]) == Int (request["pid"])) {
					Error (session, ErrorBuildingConstructing);
					return;
				}
			}

			JsonObject building = Find (city["buildings"].AsArray (), "pid", request["pid"]);
			int level = building == null ? Math.Max (1, Int (request["l"])) : Int (building["l"]) + 1;
			JsonObject levelInfo = Level ("buildings", "id", building == null ? Int (request["bid"]) : Int (building["bid"]), level);
			if (!PayResources (session, cityId, levelInfo, construction: true)) {
				return;
			}

			var entry = new JsonObject {
				["bid"] = building == null ? Int (request["bid"]) : Int (building["bid"]),
				["bkk"] = building == null ? "b" + NextKey () : Text (building["bkk"]),
				["l"] = level,
				["pid"] = Int (request["pid"]),
				["r"] = building == null ? 0 : Int (building["r"])
			};
			if (building == null) {
				// A new building stands on its plot at level 0 while it is built.
				var placed = (JsonObject)entry.DeepClone ();
				placed["l"] = 0;
				city["buildings"].AsArray ().Add (placed);
				session.Send (Event ("bld.add", "bld", placed).With (cityId));
			}
			StartTimer (session, "blq", "ckk", cityId, entry, LevelTime (levelInfo, Long (_state["durations"]["building"]) * level));
			Ack (session, Text (request["e"]));
		}

		/// <summary>
		/// Takes the level's resource prices (type 3, Resource, of its Virtual obtain, 19), count times, from the city
		/// (rss.upd), counted for a construction in the statistics spent on construction and the resource's used counters;
		/// false (with the error sent) when the city has too little of one.
		/// </summary>
		private bool PayResources (Session session, int cityId, JsonObject level, long count = 1, bool construction = false)
		{
			JsonObject city = City (cityId);
			var prices = new List<(JsonObject Resource, long Value)> ();
			foreach (JsonNode obtain in level == null ? new JsonArray () : level["obtains"].AsArray ()) {
				if (Int (obtain["obtainType"]) != 19) {
					continue;
				}

				foreach (JsonNode price in obtain["prices"]?.AsArray () ?? new JsonArray ()) {
					if (Int (price["type"]) != 3) {
						continue;
					}

					JsonObject resource = Find (city["resources"].AsArray (), "rid", price["resourceType"]);
					if (resource == null || ResourceValue (resource) < Long (price["value"]) * count) {
						Error (session, ErrorCityResourceNotEnough);
						return false;
					}

					prices.Add ((resource, Long (price["value"]) * count));
				}
			}

			if (prices.Count == 0) {
				return true;
			}

			var changed = new List<JsonNode> ();
			foreach ((JsonObject resource, long value) in prices) {
				resource["v"] = ResourceValue (resource) - value;
				resource["at"] = Now;
				changed.Add (resource);
				int rid = Int (resource["rid"]);
				if (construction && rid >= 1 && rid <= 5) {
					CountStatistic (StatisticSpentOnConstruction, value);
					CountStatistic (StatisticsResourceBuildUsed[rid][0], value);
					CountStatistic (StatisticsResourceBuildUsed[rid][1], value);
				}
			}

			session.Send (Event ("rss.upd", "rss", changed.ToArray ()).With (cityId));
			return true;
		}

		/// <summary>
		/// A building going from one level to another (0: none) changes the player's power by the power of each level
		/// reached, the reward of reaching it, or taken away with a level pulled down (pwr.upd; the highest reached is his
		/// statistic MaxPower); each level reached gives its xp to the city's hero. The city's production changes by the
		/// levels' production bonuses (WoodProductionHour … SilverProductionHour, 26-30, a second's gain of resource 1-5; rss.upd).
		/// </summary>
		private void ChangeLevelGains (Session session, int cityId, int buildingId, int from, int to)
		{
			JsonObject before = Level ("buildings", "id", buildingId, from);
			JsonObject after = Level ("buildings", "id", buildingId, to);
			double power = 0;
			for (int level = Math.Min (from, to) + 1; level <= Math.Max (from, to); level++) {
				JsonObject levelInfo = Level ("buildings", "id", buildingId, level);
				power += Math.Sign (to - from) * Number (levelInfo?["power"]);
				if (to > from) {
					GiveHeroXp (session, cityId, Number (levelInfo?["xp"]));
				}
			}

			if (power != 0) {
				_state["user"]["pwr"] = Number (_state["user"]["pwr"]) + power;
				JsonObject maxPower = Statistic (StatisticMaxPower);
				maxPower["c"] = Math.Max (Number (maxPower["c"]), Number (_state["user"]["pwr"]));
				session.Send (new JsonObject { ["e"] = "pwr.upd", ["v"] = Number (_state["user"]["pwr"]), ["qp"] = Number (_state["questPower"]) });
			}

			var changed = new List<JsonNode> ();
			foreach (JsonObject resource in City (cityId)["resources"].AsArray ()) {
				int rid = Int (resource["rid"]);
				double gain = rid > 5 ? 0 : LevelBonus (after, rid + 25) - LevelBonus (before, rid + 25);
				if (gain != 0) {
					resource["v"] = ResourceValue (resource);
					resource["at"] = Now;
					resource["g"] = Number (resource["g"]) + gain;
					resource["t"] = Number (resource["t"]) + gain;
					changed.Add (resource);
				}
			}

			if (changed.Count > 0) {
				session.Send (Event ("rss.upd", "rss", changed.ToArray ()).With (cityId));
			}
		}

		/// <summary>
		/// Sets on each of the city's resources the upkeep per second of its units, in the city and out on its marches
		/// (u: their count times the dictionary's upkeep, of the units whose upkeepResourceType it is, as the client's
		/// rows count them) and its gain net of it (g, as the client reads it); returns the resources.
		/// </summary>
		private JsonNode[] Upkeep (JsonObject city)
		{
			var units = new List<JsonNode> (city["units"].AsArray ());
			foreach (QueueTimer march in _timers.FindAll (timer => timer.Prefix == "mrq" && timer.CityId == Int (city["cid"]))) {
				units.AddRange (march.Entry["unt"].AsArray ());
			}

			foreach (JsonNode resource in city["resources"].AsArray ()) {
				double upkeep = 0;
				foreach (JsonNode unit in units) {
					JsonObject info = Find (GameDictionary.Value["units"].AsArray (), "unitId", unit["uid"]);
					if (info != null && Int (info["upkeepResourceType"]) == Int (resource["rid"])) {
						upkeep += Long (unit["c"]) * Number (info["upkeep"]);
					}
				}

				resource["v"] = ResourceValue (resource.AsObject ());
				resource["at"] = Now;
				resource["g"] = Number (resource["g"]) + Number (resource["u"]) - upkeep;
				resource["u"] = upkeep;
			}

			return new List<JsonNode> (city["resources"].AsArray ()).ToArray ();
		}

		private static double LevelBonus (JsonObject level, int bonusType)
		{
			JsonObject bonus = level?["bonuses"] is JsonArray bonuses ? Find (bonuses, "bonusType", JsonValue.Create (bonusType)) : null;
			return Number (bonus?["value"]);
		}

		private void DeleteBuilding (Session session, JsonObject request)
		{
			int cityId = Int (request["cid"]);
			JsonObject city = City (cityId);
			JsonObject building = city == null ? null : Find (city["buildings"].AsArray (), "bkk", request["bkk"]);
			if (building == null) {
				Error (session, ErrorParameters);
				return;
			}

			// Destroyed at once with a torch (the state's torchItem), bought with gold when m is set; else dismantled over time.
			if (Bool (request["d"])) {
				int torch = Int (_state["torchItem"]);
				if (Bool (request["m"]) ? !Spend (session, torch, 1) : !TakeItems (session, torch, 1)) {
					return;
				}

				city["buildings"].AsArray ().Remove (building);
				session.Send (Event ("bld.del", "bld", building).With (cityId));
				ChangeLevelGains (session, cityId, Int (building["bid"]), Int (building["l"]), 0);
				Ack (session, Text (request["e"]));
				return;
			}

			// Dismantled in half the time its level took to build.
			var entry = (JsonObject)building.DeepClone ();
			long built = LevelTime (Level ("buildings", "id", Int (building["bid"]), Int (building["l"])), Long (_state["durations"]["building"]) * 2);
			StartTimer (session, "drq", "dkk", cityId, entry, built / 2);

			Ack (session, Text (request["e"]));
		}

		#endregion

		#region Items and hero

		private void BuyItem (Session session, JsonObject request)
		{
			int itemId = Int (request["iid"]);
			long count = Math.Max (1, Long (request["c"]));
			if (!Spend (session, itemId, count)) {
				return;
			}

			GiveItems (session, itemId, count);
			Ack (session, "act.itb");
		}

		private void GiveItems (Session session, int itemId, long count)
		{
			JsonArray items = _state["items"].AsArray ();
			JsonObject item = Find (items, "iid", JsonValue.Create (itemId));
			string name = item == null ? "itm.add" : "itm.upd";
			if (item == null) {
				item = new JsonObject { ["iid"] = itemId, ["c"] = 0 };
				items.Add (item);
			}

			item["c"] = Long (item["c"]) + count;
			session.Send (Event (name, "itm", item));
		}

		private void UseItem (Session session, JsonObject request)
		{
			if (UseFieldShield (session, request, TakeItems)) {
				return;
			}

			if (TakeItems (session, Int (request["iid"]), Math.Max (1, Long (request["c"])))) {
				ApplyItems (session, Int (request["cid"]), Int (request["iid"]), Math.Max (1, Long (request["c"])));
				ApplyHeroItem (session, request);
				Ack (session, "act.itu");
			}
		}

		private void BuyAndUseItem (Session session, JsonObject request)
		{
			if (UseFieldShield (session, request, Spend)) {
				return;
			}

			if (Spend (session, Int (request["iid"]), Math.Max (1, Long (request["c"])))) {
				ApplyItems (session, Int (request["cid"]), Int (request["iid"]), Math.Max (1, Long (request["c"])));
				ApplyHeroItem (session, request);
				Ack (session, "act.itbu");
			}
		}

		/// <summary>Pays the price of the items in gold; false (with the error sent) when it can't.</summary>
		private bool Spend (Session session, int itemId, long count)
		{
			return PayGold (session, Long (_state["prices"][itemId.ToString ()]) * count);
		}

		/// <summary>Pays the gold; false (with the error sent) when there is no price or too little gold.</summary>
		private bool PayGold (Session session, long price)
		{
			if (price <= 0) {
				Error (session, ErrorObtainNotFound);
				return false;
			}

			long money = Long (_state["money"]);
			if (money < price) {
				Error (session, ErrorMoneyNotEnough);
				return false;
			}

			_state["money"] = money - price;
			session.Send (new JsonObject { ["e"] = "usr.mny", ["mny"] = money - price });
			return true;
		}

		/// <summary>The level of the dictionary section's entry whose idField is id; null where there is none.</summary>
		private static JsonObject Level (string section, string idField, int id, int level)
		{
			JsonObject entry = Find (GameDictionary.Value[section].AsArray (), idField, JsonValue.Create (id));
			return entry == null ? null : Find (entry["levels"].AsArray (), "id", JsonValue.Create (level));
		}

		/// <summary>The level's time (its obtain that has one), or the fallback where the dictionary has none.</summary>
		private static long LevelTime (JsonObject level, long fallback)
		{
			foreach (JsonNode obtain in level == null ? new JsonArray () : level["obtains"].AsArray ()) {
				if (obtain["time"] != null) {
					return Long (obtain["time"]);
				}
			}

			return fallback;
		}

		/// <summary>The level's price in gold (its prices of type 2, Money); 0 where it has none.</summary>
		private static long LevelPrice (JsonObject level)
		{
			long price = 0;
			foreach (JsonNode obtain in level == null ? new JsonArray () : level["obtains"].AsArray ()) {
				foreach (JsonNode item in obtain["prices"]?.AsArray () ?? new JsonArray ()) {
					if (Int (item["type"]) == 2) {
						price += Long (item["value"]);
					}
				}
			}

			return price;
		}

		/// <summary>Takes one of the item the player holds, or buys it when the request says "m".</summary>
		private bool PayForItem (Session session, JsonObject request, int itemId)
		{
			return Bool (request["m"]) ? Spend (session, itemId, 1) : TakeItems (session, itemId, 1);
		}

		private bool TakeItems (Session session, int itemId, long count)
		{
			JsonArray items = _state["items"].AsArray ();
			JsonObject item = Find (items, "iid", JsonValue.Create (itemId));
			if (item == null || Long (item["c"]) < count) {
				Error (session, ErrorItemNotEnough);
				return false;
			}

			item["c"] = Long (item["c"]) - count;
			if (Long (item["c"]) == 0) {
				items.Remove (item);
				session.Send (Event ("itm.del", "itm", item));
			} else {
				session.Send (Event ("itm.upd", "itm", item));
			}

			return true;
		}

		private void RenameHero (Session session, JsonObject request)
		{
			int cityId = Int (request["cid"]);
			JsonObject city = City (cityId);
			string name = Text (request["n"]);
			if (city == null || string.IsNullOrWhiteSpace (name)) {
				Error (session, ErrorParameters);
				return;
			}

			// The name costs the rename item, or its price in gold.
			int item = Int (_state["heroRenameItem"]);
			if (item != 0 && (Bool (request["m"]) ? !Spend (session, item, 1) : !TakeItems (session, item, 1))) {
				return;
			}

			city["hero"]["n"] = name;
			session.Send (new JsonObject { ["e"] = "her.prf", ["cid"] = cityId, ["her"] = city["hero"].DeepClone () });
			Ack (session, "act.hrn");
		}

		#endregion

		#region Queues

		private void StartTimer (Session session, string prefix, string keyField, int cityId, JsonObject entry, long seconds, string change = "add", string eventName = null)
		{
			if (entry[keyField] == null) {
				entry[keyField] = prefix + NextKey ();
			}

			var timer = new QueueTimer {
				Prefix = prefix, KeyField = keyField, CityId = cityId, Entry = entry, Total = seconds, End = Now + seconds, Event = eventName
			};
			_timers.Add (timer);
			session.Send (QueueEvent (timer, change));
		}

		private QueueTimer FindTimer (JsonObject request)
		{
			foreach (string field in QueueKeyFields) {
				string key = Text (request[field]);
				if (request[field] == null || key.Length == 0) {
					continue;
				}

				foreach (QueueTimer timer in _timers) {
					if (Text (timer.Entry[timer.KeyField]) == key) {
						return timer;
					}
				}
			}

			return null;
		}

		/// <summary>The queue event: {e, cid, utq|rsq|blq|drq: [entry with t remaining and s total seconds]}.</summary>
		private JsonObject QueueEvent (QueueTimer timer, string change)
		{
			var entry = (JsonObject)timer.Entry.DeepClone ();
			entry["t"] = Math.Max (0, timer.End - Now);
			entry["s"] = timer.Total;
			if (timer.Prefix == "aci" || timer.Prefix == "acb") {
				return AllianceCityQueueEvent (entry, change);
			}

			if (timer.Prefix == "arq") {
				// A clan research has one event, arq.upd, whose ut says what happened to it.
				entry["e"] = "arq.upd";
				entry["ut"] = change == "add" ? CityUpdateAdd : change == "upd" ? CityUpdateUpdate : CityUpdateCancel;
				return entry;
			}

			var message = new JsonObject { ["e"] = (timer.Event ?? timer.Prefix) + "." + change };
			if (timer.CityId != 0) {
				message["cid"] = timer.CityId;
			}

			message[timer.Prefix] = new JsonArray (entry);
			return message;
		}

		/// <summary>Each item takes its seconds off the timer; with m the items are bought with gold, else taken from the inventory.</summary>
		private void SpeedUpQueue (Session session, JsonObject request)
		{
			QueueTimer timer = FindTimer (request);
			if (timer == null) {
				Error (session, ErrorQueueKey);
				return;
			}

			int itemId = Int (request["iid"]);
			long count = Math.Max (1, Long (request["c"]));
			long seconds = Long (_state["speedups"][itemId.ToString ()]);
			if (seconds <= 0) {
				Error (session, ErrorItemNotFound);
				return;
			}

			if (Bool (request["m"]) ? !Spend (session, itemId, count) : !TakeItems (session, itemId, count)) {
				return;
			}

			timer.End -= seconds * count;

			JsonObject reply = QueueEvent (timer, "upd");
			reply["e"] = Text (request["e"]);
			session.Send (reply);
			if (timer.End <= Now) {
				Complete (session, timer);
			} else {
				// The queue's own update: the time it has left now.
				session.Send (QueueEvent (timer, "upd"));
			}
		}

		private void CancelQueue (Session session, JsonObject request)
		{
			QueueTimer timer = FindTimer (request);
			if (timer == null) {
				Error (session, ErrorQueueKey);
				return;
			}

			_timers.Remove (timer);
			session.Send (QueueEvent (timer, "del"));
			if (timer.Prefix == "arq") {
				RefundAllianceResearch (session, timer.Entry);
			}

			if (timer.Prefix == "lrr") {
				List<(JsonNode Id, long Count)> units = UnitList (timer.Entry["unt"]);
				bool fallen = timer.Event == "rcq";
				session.Send (Event (fallen ? "rcv.upd" : "lzr.upd", "unt", Move (City (timer.CityId)[fallen ? "fallen" : "wounded"].AsArray (), units, 1)).With (timer.CityId));
			}

			Ack (session, Text (request["e"]));
		}

		private void CompleteQueue (Session session, JsonObject request)
		{
			QueueTimer timer = FindTimer (request);
			if (timer == null) {
				Error (session, ErrorQueueKey);
				return;
			}

			Complete (session, timer);
			Ack (session, Text (request["e"]));
		}

		/// <summary>Ends a queue entry and applies it: units join the city, a research or building gains its level.</summary>
		private void Complete (Session session, QueueTimer timer)
		{
			if (DeliverResources (session, timer) || Stays (session, timer) || TurnAtTarget (session, timer)) {
				return;
			}

			_timers.Remove (timer);
			timer.End = Math.Min (timer.End, Now);
			if (timer.Prefix == "tsc") {
				timer.Entry["sid"] = TaskCompleted;
				session.Send (QueueEvent (timer, "upd"));
				return;
			}

			// The clan city that stands is told by its own event.
			if (timer.Prefix != "aci") {
				session.Send (QueueEvent (timer, "del"));
			}

			JsonObject city = City (timer.CityId);
			JsonObject entry = timer.Entry;
			switch (timer.Prefix) {
			case "utq":
				JsonObject unit = Entry (city["units"].AsArray (), "uid", entry, out _, "uid");
				unit["c"] = Long (unit["c"]) + Long (entry["c"]);
				session.Send (Event ("unt.upd", "unt", unit).With (timer.CityId));
				session.Send (Event ("rss.upd", "rss", Upkeep (city)).With (timer.CityId));
				CompleteQuests (session, goal => goal["uid"] != null && Int (goal["uid"]) == Int (entry["uid"]) && Long (entry["c"]) >= Long (goal["c"]));
				break;
			case "lrr":
			case "mrq":
				JsonNode[] recovered = Move (city["units"].AsArray (), UnitList (entry["unt"]), 1);
				session.Send (Event ("unt.upd", "unt", recovered).With (timer.CityId));
				session.Send (Event ("rss.upd", "rss", Upkeep (city)).With (timer.CityId));
				ReportMarch (session, timer);
				EndMarch (session, timer);
				break;
			case "rsq":
				JsonObject research = Entry (_state["researches"].AsArray (), "rid", entry, out bool newResearch, "rid");
				research["l"] = Int (entry["l"]);
				session.Send (Event (newResearch ? "rsc.add" : "rsc.upd", "rsc", research));
				CompleteQuests (session, goal => goal["rid"] != null && Int (goal["rid"]) == Int (research["rid"]));
				break;
			case "blq":
				JsonObject building = Entry (city["buildings"].AsArray (), "bkk", entry, out bool newBuilding, "bid", "bkk", "pid", "r");
				int before = newBuilding ? 0 : Int (building["l"]);
				building["l"] = Int (entry["l"]);
				session.Send (Event (newBuilding ? "bld.add" : "bld.upd", "bld", building).With (timer.CityId));
				ChangeLevelGains (session, timer.CityId, Int (building["bid"]), before, Int (building["l"]));
				CompleteQuests (session, goal => goal["bid"] != null && Int (goal["bid"]) == Int (building["bid"]) && Int (building["l"]) >= Int (goal["l"]));
				break;
			case "uiq":
				CompleteImprove (session, entry);
				break;
			case "arq":
				CompleteAllianceResearch (session, entry);
				break;
			case "aci":
			case "acb":
				CompleteAllianceCityQueue (session, entry);
				break;
			case "drq":
				JsonObject destroyed = Find (city["buildings"].AsArray (), "bkk", entry["bkk"]);
				if (destroyed != null) {
					city["buildings"].AsArray ().Remove (destroyed);
					session.Send (Event ("bld.del", "bld", destroyed).With (timer.CityId));
					ChangeLevelGains (session, timer.CityId, Int (destroyed["bid"]), Int (destroyed["l"]), 0);
				}

				break;
			default:
				CompleteCraft (session, timer);
				break;
			}

			SendCompletionPopup (session, timer);
		}

		/// <summary>The list's entry matching the queue entry on the field, or a new one holding the given fields of it.</summary>
		private static JsonObject Entry (JsonArray list, string field, JsonObject entry, out bool created, params string[] fields)
		{
			JsonObject target = Find (list, field, entry[field]);
			created = target == null;
			if (created) {
				target = new JsonObject ();
				foreach (string name in fields) {
					target[name] = entry[name].DeepClone ();
				}

				list.Add (target);
			}

			return target;
		}

		/// <summary>Completes the queue entries whose time is up, on the game connection.</summary>
		private void Tick ()
		{
			while (true) {
				Thread.Sleep (1000);
				lock (_gate) {
					if (_gameSession == null || !_gameSession.Connected) {
						continue;
					}

					foreach (QueueTimer timer in _timers.ToArray ()) {
						if (timer.End <= Now) {
							Complete (_gameSession, timer);
						}
					}
				}
			}
		}

		#endregion
	}

	internal static class MessageExtensions
	{
		/// <summary>Adds the city id to an event.</summary>
		public static JsonObject With (this JsonObject message, int cityId)
		{
			message["cid"] = cityId;
			return message;
		}
	}
}
