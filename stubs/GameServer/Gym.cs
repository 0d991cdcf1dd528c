// Stands in for the game server: the gym's troop improvements. The state's "unitsImproves" hold the levels learned
// of each troop type (tid, rid, lvl: [iid, lid]), sent at login; "improveTypes" give an improvement's troop type.
// An improvement queues (uiq) for durations.improve seconds a level, for its level's resources, and raises its level when it
// ends (uim); bought for gold it costs its level's gold price and is learned at once.
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;
using static GameServer.LenientJson;

namespace GameServer
{
	public partial class Game
	{
		// The gym's improve button sends ObtainType.Money (2) and its gold button SilverMoney (14, GymImproveImproveBlock).
		private const int ObtainGymGold = 14;

		private void AddGymHandlers (Dictionary<string, Action<Session, JsonObject>> handlers)
		{
			handlers["act.uis"] = ImproveUnits;
			handlers["act.uss"] = SpeedUpQueue;
			handlers["act.uic"] = CancelQueue;
		}

		private void SendUnitsImproves (Session session)
		{
			session.Send (new JsonObject { ["e"] = "uim.add", ["uim"] = _state["unitsImproves"].DeepClone () });
		}

		private void ImproveUnits (Session session, JsonObject request)
		{
			int improveId = Int (request["iid"]);
			JsonNode type = _state["improveTypes"][improveId.ToString ()];
			if (type == null) {
				Error (session, ErrorParameters);
				return;
			}

			JsonObject improves = UnitsImprove (Int (type), out _);
			JsonObject learned = Find (improves["lvl"].AsArray (), "iid", request["iid"]);
			int level = (learned == null ? 0 : Int (learned["lid"])) + 1;
			var entry = new JsonObject { ["iid"] = improveId, ["lid"] = level, ["rid"] = Int (improves["rid"]) };
			// Bought for gold, the level's gold price (the dictionary's unitsImproves) is paid and the level learned at once.
			if (Int (request["oid"]) == ObtainGymGold) {
				if (PayGold (session, LevelPrice (Level ("unitsImproves", "_id", improveId, level)))) {
					CompleteImprove (session, entry);
					Ack (session, "act.uis");
				}

				return;
			}

			// For resources the level's price is taken from the player's city.
			if (!PayResources (session, Int (_state["cities"][0]["cid"]), Level ("unitsImproves", "_id", improveId, level))) {
				return;
			}

			StartTimer (session, "uiq", "ikk", 0, entry, Long (_state["durations"]["improve"]) * level);
			Ack (session, "act.uis");
		}

		/// <summary>The learned levels of the troop type, made (rid 1, no levels) when it has none yet.</summary>
		private JsonObject UnitsImprove (int unitType, out bool created)
		{
			JsonArray list = _state["unitsImproves"].AsArray ();
			JsonObject improves = Find (list, "tid", JsonValue.Create (unitType));
			created = improves == null;
			if (created) {
				improves = new JsonObject { ["tid"] = unitType, ["rid"] = 1, ["lvl"] = new JsonArray () };
				list.Add (improves);
			}

			return improves;
		}

		/// <summary>A finished improvement: its troop type's level list takes the new level (uim.add or uim.upd).</summary>
		private void CompleteImprove (Session session, JsonObject entry)
		{
			JsonObject improves = UnitsImprove (Int (_state["improveTypes"][Text (entry["iid"])]), out bool created);
			JsonObject learned = Find (improves["lvl"].AsArray (), "iid", entry["iid"]);
			if (learned == null) {
				learned = new JsonObject { ["iid"] = Int (entry["iid"]) };
				improves["lvl"].AsArray ().Add (learned);
			}

			learned["lid"] = Int (entry["lid"]);
			session.Send (Event (created ? "uim.add" : "uim.upd", "uim", improves));
		}
	}
}
