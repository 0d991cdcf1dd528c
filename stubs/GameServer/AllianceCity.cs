// Stands in for the game server: the clan city of the player's clan (founding, renaming, removing), its buildings and
// the clan researches learned in its college (the city, a building's level and a research each run for the dictionary's
// time; a level and a research can be sped up or cancelled), following the
// client's AllianceCityPlugin, AllianceCityBuildingPlugin
// and AllianceResearchPlugin; its cannon fires at a city of another clan in range (act.chs). The walls of the clans' built
// cities come to the map at login and as a city is built, and go as it is removed (lcw.upd, the client's KingdomPlugin).
// The city is the clan's "city" in the state file; what requests change is kept for the run.
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;
using static GameServer.LenientJson;

namespace GameServer
{
	public partial class Game
	{
		// AllianceCityStatus and AllianceCityUpdateType of the server API.
		private const int CityBuilding = 1;
		private const int CityConstructed = 2;
		private const int CityUpdateAdd = 1;
		private const int CityUpdateUpdate = 2;
		private const int CityUpdateCancel = 4;
		private const int CityUpdateComplete = 5;

		private void AddAllianceCityHandlers (Dictionary<string, Action<Session, JsonObject>> handlers)
		{
			handlers["act.abd"] = BuildAllianceCity;
			handlers["act.rnc"] = RenameAllianceCity;
			handlers["act.dac"] = DeleteAllianceCity;
			handlers["act.abb"] = BuildAllianceBuilding;
			handlers["act.abu"] = UpgradeAllianceBuilding;
			handlers["act.ras"] = LearnAllianceResearch;
			handlers["act.sep"] = (session, request) => {
				// Speed-ups bought from the clan store for loyalty points (p) are used at once; a gold-only one (p and m) is bought with gold.
				if (!Bool (request["p"]) || Bool (request["m"]) || TakeFromStore (session, request)) {
					SpeedUpQueue (session, request);
				}
			};
			// A clan building's next level is sped up and cancelled as a research is.
			handlers["act.abp"] = handlers["act.sep"];
			handlers["act.cab"] = CancelQueue;
			handlers["act.eac"] = CancelQueue;
			handlers["act.ahl"] = StoreHistory;
			handlers["act.chs"] = CannonShot;
		}

		// The cannon's building type, its radius bonus (BuildingBonusType.AllianceCityCannonRadius) and the popup of its shot.
		private const int CannonBuildingType = 9;
		private const int CannonRadiusBonus = 42;
		// The center's building type and its grace radius (BuildingBonusType.AllianceCityGraceRadius), the clan's ground the wall rings.
		private const int CenterBuildingType = 1;
		private const int GraceRadiusBonus = 43;
		private const int PopupCannonShotSuccess = 92;

		/// <summary>
		/// The clan city's cannon fires at the city of a player of another clan (uid, at x, y) within the radius of its
		/// level, counted on the map's square grid as the client counts it: pop.add of the shot's success with the player hit.
		/// </summary>
		private void CannonShot (Session session, JsonObject request)
		{
			JsonObject alliance = MyAlliance ();
			JsonObject city = alliance?["city"] as JsonObject;
			JsonObject target = Profile (Int (request["uid"]));
			JsonObject cannon = null;
			foreach (JsonNode building in city == null || Int (city["st"]) != CityConstructed ? new JsonArray () : city["buildings"].AsArray ()) {
				if (Int (Find (GameDictionary.Value["alliance buildings"].AsArray (), "id", building["bid"])?["buildingType"]) == CannonBuildingType) {
					cannon = building.AsObject ();
				}
			}

			double radius = 0;
			foreach (JsonNode bonus in cannon == null ? new JsonArray () : Level ("alliance buildings", "id", Int (cannon["bid"]), Int (cannon["l"]))?["bonuses"]?.AsArray () ?? new JsonArray ()) {
				radius = Int (bonus["bonusType"]) == CannonRadiusBonus ? Number (bonus["value"]) : radius;
			}

			if (cannon == null || target == null || Int (target["aln"]?["aid"]) == Int (alliance["aid"]) || Int (target["lcn"]?["lx"]) != Int (request["x"])
				|| Int (target["lcn"]?["ly"]) != Int (request["y"]) || Int (target["lcn"]?["kid"]) != Int (city["kid"])
				|| !InSquare (Int (city["x"]), Int (city["y"]), Int (request["x"]), Int (request["y"]), (int)radius)) {
				Error (session, ErrorParameters);
				return;
			}

			session.Send (new JsonObject { ["e"] = "pop.add", ["t"] = PopupCannonShotSuccess, ["usr"] = target.DeepClone () });
			Ack (session, "act.chs");
		}

		/// <summary>Whether the cell lies in the square of the radius around the centre, on the square grid of the map's cells (radius + 1 on the far sides).</summary>
		private static bool InSquare (int centerX, int centerY, int x, int y, int radius)
		{
			int dx = x + FloorHalf (y + 1) - (centerX + FloorHalf (centerY + 1));
			int dy = FloorHalf (y) - x - (FloorHalf (centerY) - centerX);
			return (dx < 0 ? -dx <= radius : dx <= radius + 1) && (dy < 0 ? -dy <= radius : dy <= radius + 1);
		}

		private static int FloorHalf (int value)
		{
			return (int)Math.Floor (value / 2.0);
		}

		/// <summary>
		/// lcw.upd: the walls of the clans' built cities (wls), as the map's KingdomPlugin reads them. A wall rings the clan's
		/// ground, the square of its center's grace radius around the city on the map's square grid, counted as the client
		/// counts it (radius + 1 on the far sides); each cell of the ring on the map has the sides it closes (WallFlags Left 1,
		/// Top 2, Right 4, Bottom 8; a corner two of them).
		/// </summary>
		private static JsonObject AllianceCityWalls (IEnumerable<JsonNode> alliances)
		{
			var walls = new JsonArray ();
			foreach (JsonNode alliance in alliances) {
				if (alliance["city"] is not JsonObject city || Int (city["st"]) != CityConstructed) {
					continue;
				}

				int radius = 0;
				foreach (JsonNode building in city["buildings"].AsArray ()) {
					if (Int (Find (GameDictionary.Value["alliance buildings"].AsArray (), "id", building["bid"])?["buildingType"]) != CenterBuildingType) {
						continue;
					}

					foreach (JsonNode bonus in Level ("alliance buildings", "id", Int (building["bid"]), Int (building["l"]))?["bonuses"]?.AsArray () ?? new JsonArray ()) {
						radius = Int (bonus["bonusType"]) == GraceRadiusBonus ? (int)Number (bonus["value"]) : radius;
					}
				}

				int centerX = Int (city["x"]) + FloorHalf (Int (city["y"]) + 1), centerY = FloorHalf (Int (city["y"])) - Int (city["x"]);
				var cells = new JsonArray ();
				for (int x = centerX - radius; x <= centerX + radius + 1; x++) {
					for (int y = centerY - radius; y <= centerY + radius + 1; y++) {
						int sides = (x == centerX - radius ? 1 : 0) | (y == centerY + radius + 1 ? 2 : 0) | (x == centerX + radius + 1 ? 4 : 0) | (y == centerY - radius ? 8 : 0);
						// The cell on the map (the client's Point.ToMapCoordinate); the map is 512 cells by 1024.
						int mapX = x - FloorHalf (x + y + 1), mapY = x + y;
						if (sides != 0 && mapX >= 0 && mapX < 512 && mapY >= 0 && mapY < 1024) {
							cells.Add (new JsonObject { ["x"] = mapX, ["y"] = mapY, ["f"] = sides });
						}
					}
				}

				walls.Add (new JsonObject { ["aid"] = Int (alliance["aid"]), ["kid"] = Int (city["kid"]), ["w"] = cells });
			}

			return new JsonObject { ["e"] = "lcw.upd", ["wls"] = walls };
		}

		/// <summary>The clan city as it joins the player: the city with its resources (aci.add), its buildings (acb.upd) and its researches (arq.upd).</summary>
		private void SendAllianceCity (Session session, JsonObject alliance)
		{
			// A city under construction comes with its timer (aci).
			if (alliance["city"] is not JsonObject city || Int (city["st"]) != CityConstructed) {
				return;
			}

			session.Send (CityEntry ("aci.add", city));
			var buildings = new List<JsonNode> ();
			foreach (JsonNode building in city["buildings"].AsArray ()) {
				JsonObject entry = (JsonObject)building.DeepClone ();
				entry["ut"] = CityUpdateAdd;
				buildings.Add (entry);
			}

			session.Send (Event ("acb.upd", "acb", buildings.ToArray ()));
			foreach (JsonNode research in city["researches"].AsArray ()) {
				session.Send (ResearchEntry (research.AsObject ()));
			}

			session.Send (new JsonObject { ["e"] = "aln.ahc", ["c"] = city["history"]?.AsArray ().Count ?? 0 });
		}

		/// <summary>aln.ahl: the page from f, c long, of what was sent to the clan city's storehouse ({hkk}).</summary>
		private void StoreHistory (Session session, JsonObject request)
		{
			JsonArray history = (MyAlliance ()?["city"]?["history"] as JsonArray) ?? new JsonArray ();
			var page = new List<JsonNode> (ToArray (history));
			int from = Math.Clamp (Int (request["f"]), 0, page.Count);
			int count = Math.Clamp (Int (request["c"]), 0, page.Count - from);
			session.Send (new JsonObject { ["e"] = "aln.ahl", ["hst"] = new JsonArray (page.GetRange (from, count).ConvertAll (entry => entry.DeepClone ()).ToArray ()) });
			Ack (session, "act.ahl");
		}

		private static JsonObject CityEntry (string name, JsonObject city)
		{
			var entry = new JsonObject { ["e"] = name };
			foreach (string field in new[] { "st", "n", "kid", "x", "y", "rss" }) {
				entry[field] = city[field]?.DeepClone ();
			}

			return entry;
		}

		/// <summary>A learned research level as arq.upd: {rid, l, ekk, ut: Complete}.</summary>
		private static JsonObject ResearchEntry (JsonObject research)
		{
			return new JsonObject {
				["e"] = "arq.upd", ["rid"] = Int (research["rid"]), ["l"] = Int (research["l"]), ["ekk"] = "e" + Int (research["rid"]), ["ut"] = CityUpdateComplete, ["t"] = 0
			};
		}

		/// <summary>The player's clan and its city, when the player leads the clan or is its rank 4; else null (with the error sent).</summary>
		private (JsonObject Alliance, JsonObject City) LedCity (Session session, bool mustExist = true)
		{
			JsonObject alliance = MyAlliance ();
			int role = Int (_state["user"]["aln"]?["rid"]);
			if (alliance == null || (role != RoleLeader && role != RoleRang4) || (alliance["city"] is JsonObject) != mustExist) {
				Error (session, ErrorParameters);
				return (null, null);
			}

			return (alliance, alliance["city"] as JsonObject);
		}

		/// <summary>
		/// The leader founds the clan city at the place chosen; it is built for the dictionary's time (initAllianceCities)
		/// and then stands, named after the clan, with the buildings a new clan city has (the state's allianceCityBuildings:
		/// its college and storehouse) and its first stores (allianceCityResources).
		/// </summary>
		private void BuildAllianceCity (Session session, JsonObject request)
		{
			(JsonObject alliance, _) = LedCity (session, false);
			if (alliance == null) {
				return;
			}

			var city = new JsonObject {
				["st"] = CityBuilding, ["n"] = Text (alliance["n"]), ["kid"] = Int (_state["user"]["lcn"]["kid"]),
				["x"] = Int (request["lx"]), ["y"] = Int (request["ly"]), ["buildings"] = _state["allianceCityBuildings"].DeepClone (), ["researches"] = new JsonArray (),
				["rss"] = _state["allianceCityResources"].DeepClone ()
			};
			alliance["city"] = city;
			StartTimer (session, "aci", "ckk", 0, city, LevelTime (GameDictionary.Value["initAllianceCities"]?[0]?["obtainsContainer"] as JsonObject, 0));
			Ack (session, "act.abd");
		}

		private void RenameAllianceCity (Session session, JsonObject request)
		{
			(_, JsonObject city) = LedCity (session);
			string name = Text (request["n"]).Trim ();
			if (city == null || name.Length == 0) {
				if (city != null) {
					Error (session, ErrorParameters);
				}

				return;
			}

			// The city's new name costs the rename item (the state's allianceCityRenameItem), or its price in gold.
			if (!PayForItem (session, request, Int (_state["allianceCityRenameItem"]))) {
				return;
			}

			city["n"] = name;
			session.Send (CityEntry ("aci.upd", city));
			Ack (session, "act.rnc");
		}

		private void DeleteAllianceCity (Session session, JsonObject request)
		{
			(JsonObject alliance, JsonObject city) = LedCity (session);
			if (city == null) {
				return;
			}

			alliance.Remove ("city");
			session.Send (new JsonObject { ["e"] = "aci.del", ["ad"] = false });
			// Its wall leaves the map (rm).
			session.Send (new JsonObject { ["e"] = "lcw.upd", ["rm"] = new JsonObject { ["aid"] = Int (alliance["aid"]), ["kid"] = Int (city["kid"]) } });
			Ack (session, "act.dac");
		}

		/// <summary>
		/// A clan building of the request's kind rises on a free placement of the city: it stands at level 0 while its
		/// first level is built, as an upgrade is, for the level's time and price.
		/// </summary>
		private void BuildAllianceBuilding (Session session, JsonObject request)
		{
			(_, JsonObject city) = LedCity (session);
			if (city == null) {
				return;
			}

			if (Find (city["buildings"].AsArray (), "pid", request["pid"]) != null) {
				Error (session, ErrorParameters);
				return;
			}

			JsonObject levelInfo = Level ("alliance buildings", "id", Int (request["bid"]), 1);
			if (!PayAllianceLevel (session, city, levelInfo)) {
				return;
			}

			var building = new JsonObject { ["bid"] = Int (request["bid"]), ["bkk"] = "a" + NextKey (), ["l"] = 0, ["pid"] = Int (request["pid"]) };
			city["buildings"].AsArray ().Add (building);
			JsonObject entry = (JsonObject)building.DeepClone ();
			entry["ut"] = CityUpdateAdd;
			session.Send (Event ("acb.upd", "acb", entry));
			var construction = new JsonObject { ["bid"] = Int (building["bid"]), ["bkk"] = Text (building["bkk"]), ["l"] = 1, ["pid"] = Int (building["pid"]) };
			StartTimer (session, "acb", "ckk", 0, construction, LevelTime (levelInfo, Long (_state["durations"]["building"])));
			Ack (session, "act.abb");
		}

		private void UpgradeAllianceBuilding (Session session, JsonObject request)
		{
			(_, JsonObject city) = LedCity (session);
			JsonObject building = city == null ? null : Find (city["buildings"].AsArray (), "bkk", request["bkk"]);
			if (building == null) {
				if (city != null) {
					Error (session, ErrorParameters);
				}

				return;
			}

			// The next level takes the dictionary's time and price, paid from the clan city's resources (acb: the building in the city's construction queue).
			int level = Int (building["l"]) + 1;
			JsonObject levelInfo = Level ("alliance buildings", "id", Int (building["bid"]), level);
			if (!PayAllianceLevel (session, city, levelInfo)) {
				return;
			}

			var entry = new JsonObject { ["bid"] = Int (building["bid"]), ["bkk"] = Text (building["bkk"]), ["l"] = level, ["pid"] = Int (building["pid"]) };
			StartTimer (session, "acb", "ckk", 0, entry, LevelTime (levelInfo, Long (_state["durations"]["building"]) * level));
			Ack (session, "act.abu");
		}

		/// <summary>
		/// Takes a clan building level's resource prices (type 3 of its Virtual obtain, 19) from the clan city's
		/// resources; false (with the error sent) when the city has too little of one.
		/// </summary>
		private bool PayAllianceLevel (Session session, JsonObject city, JsonObject levelInfo)
		{
			var cost = new JsonObject { ["rss"] = new JsonArray () };
			foreach (JsonNode obtain in levelInfo?["obtains"]?.AsArray () ?? new JsonArray ()) {
				foreach (JsonNode price in Int (obtain["obtainType"]) == 19 ? obtain["prices"].AsArray () : new JsonArray ()) {
					if (Int (price["type"]) != 3) {
						continue;
					}

					JsonObject resource = Find (city["rss"].AsArray (), "rid", price["resourceType"]);
					if (resource == null || Number (resource["v"]) < Number (price["value"])) {
						Error (session, ErrorCityResourceNotEnough);
						return false;
					}

					cost["rss"].AsArray ().Add (new JsonObject { ["rid"] = Int (price["resourceType"]), ["v"] = Number (price["value"]) });
				}
			}

			ChangeCityResources (session, city, cost, -1);
			return true;
		}

		/// <summary>
		/// The clan city's queue events: the city under construction (aci.add as it starts, aci.upd as it is sped up) and a
		/// clan building's next level (acb.upd, its ut what happened to it).
		/// </summary>
		private static JsonObject AllianceCityQueueEvent (JsonObject entry, string change)
		{
			if (entry["st"] == null) {
				entry["ut"] = change == "add" ? CityUpdateAdd : change == "upd" ? CityUpdateUpdate : CityUpdateCancel;
				return Event ("acb.upd", "acb", entry);
			}

			JsonObject city = CityEntry (change == "add" ? "aci.add" : "aci.upd", entry);
			foreach (string field in new[] { "ckk", "t", "s" }) {
				city[field] = entry[field].DeepClone ();
			}

			return city;
		}

		/// <summary>The clan city stands once built; a clan building has its new level once its time is up (the centre's with its wall).</summary>
		private void CompleteAllianceCityQueue (Session session, JsonObject entry)
		{
			JsonObject alliance = MyAlliance ();
			if (entry["st"] != null) {
				entry["st"] = CityConstructed;
				entry.Remove ("ckk");
				if (alliance?["city"] == entry) {
					session.Send (AllianceCityWalls (new[] { alliance }));
					SendAllianceCity (session, alliance);
				}

				return;
			}

			JsonObject building = alliance?["city"] is JsonObject city ? Find (city["buildings"].AsArray (), "bkk", entry["bkk"]) : null;
			if (building != null) {
				building["l"] = Int (entry["l"]);
				JsonObject upgraded = (JsonObject)building.DeepClone ();
				upgraded["ckk"] = entry["ckk"].DeepClone ();
				upgraded["ut"] = CityUpdateComplete;
				session.Send (Event ("acb.upd", "acb", upgraded));
				// The centre's new level sets the reach of the city's wall, sent anew as at founding.
				if (Int (Find (GameDictionary.Value["alliance buildings"].AsArray (), "id", building["bid"])?["buildingType"]) == CenterBuildingType) {
					session.Send (AllianceCityWalls (new[] { alliance }));
				}
			}
		}

		/// <summary>
		/// The leader learns the next level of a clan research; it needs a college in the clan city. It takes the
		/// research's time and price (the state's allianceResearches, as the dictionary's levels) from the city's
		/// resources and runs in the clan city's queue (arq.upd).
		/// </summary>
		private void LearnAllianceResearch (Session session, JsonObject request)
		{
			(_, JsonObject city) = LedCity (session);
			if (city == null) {
				return;
			}

			JsonNode cost = _state["allianceResearches"]?[Text (request["rid"])];
			if (Find (city["buildings"].AsArray (), "bid", _state["allianceCollege"]) == null || cost == null) {
				Error (session, ErrorParameters);
				return;
			}

			foreach (JsonNode price in cost["rss"].AsArray ()) {
				JsonObject resource = Find (city["rss"].AsArray (), "rid", price["rid"]);
				if (resource == null || Number (resource["v"]) < Number (price["v"])) {
					Error (session, ErrorParameters);
					return;
				}
			}

			ChangeCityResources (session, city, cost, -1);
			JsonObject research = Find (city["researches"].AsArray (), "rid", request["rid"]);
			var entry = new JsonObject { ["rid"] = Int (request["rid"]), ["l"] = Int (research?["l"]) + 1 };
			StartTimer (session, "arq", "ekk", 0, entry, Long (cost["t"]));
			Ack (session, "act.ras");
		}

		/// <summary>The research's level is the clan's once its time is up.</summary>
		private void CompleteAllianceResearch (Session session, JsonObject entry)
		{
			if (MyAlliance ()?["city"] is not JsonObject city) {
				return;
			}

			JsonObject research = Find (city["researches"].AsArray (), "rid", entry["rid"]);
			if (research == null) {
				research = new JsonObject { ["rid"] = Int (entry["rid"]) };
				city["researches"].AsArray ().Add (research);
			}

			research["l"] = Int (entry["l"]);
			session.Send (ResearchEntry (research));
		}

		/// <summary>A cancelled research gives its price back to the city.</summary>
		private void RefundAllianceResearch (Session session, JsonObject entry)
		{
			JsonNode cost = _state["allianceResearches"]?[Text (entry["rid"])];
			if (MyAlliance ()?["city"] is JsonObject city && cost != null) {
				ChangeCityResources (session, city, cost, 1);
			}
		}

		private static void ChangeCityResources (Session session, JsonObject city, JsonNode cost, int sign)
		{
			foreach (JsonNode price in cost["rss"].AsArray ()) {
				JsonObject resource = Find (city["rss"].AsArray (), "rid", price["rid"]);
				resource["v"] = Number (resource["v"]) + sign * Number (price["v"]);
			}

			session.Send (CityEntry ("aci.upd", city));
		}
	}
}
