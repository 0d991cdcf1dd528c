// Stands in for the game server: the scan of a shield on the map. The guard is bribed for the state's
// "scanShieldPrice" in gold, and the report mail tells when the shield of the location there began and ends, from
// the location's shield boost (a city's peace treaty, another location's guard; t: seconds left, s: its whole length).
// The player's own peace treaty (the state's boosts) keeps him from spying on, attacking or rallying on another player:
// the march is refused unless it is sent on all the same (f), which ends the treaty; a rally (act.aad, which the client
// sends only once the player has agreed to end it) ends it as well.
// The player's gathering march is shielded with the dictionary's items (act.lsh): its shield (MiningShield) and its field's
// guard (SHIELD, lcn.upd) last the items' time, added to what is left of the shield (t: the server time it ends).
// A field shield bought and used (act.itbu, the shield panel's buy and use, which names the city alone) is paid at its
// price, one used from the inventory (act.itu) is taken from the items; either shields the city's first gathering march
// the same way, and with none is refused (parameters error) and neither paid nor taken.
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;
using static GameServer.LenientJson;

namespace GameServer
{
	public partial class Game
	{
		// MailType and BoostType of the server API.
		private const int MailCityShield = 22;
		private const int BoostCityDefence = 130;
		private const int BoostShield = 249;
		private const int BoostPeaceTreaty = 6;
		private const int BoostMiningShield = 204;
		// ItemType of the server API.
		private const int ItemGlobalProtection = 125;
		// UserWarning of the server API.
		private const int ErrorPeaceTreaty = 1127;

		private void AddShieldHandlers (Dictionary<string, Action<Session, JsonObject>> handlers)
		{
			handlers["act.ssb"] = ScanShield;
			handlers["act.lsh"] = ShieldField;
		}

		/// <summary>Whether the player's peace treaty stops a hostile march on the target (act.err); sent on all the same (f), or a rally (act.aad), it ends the treaty (bst.del).</summary>
		private bool StoppedByPeaceTreaty (Session session, JsonObject request, JsonObject target)
		{
			JsonArray boosts = _state["boosts"].AsArray ();
			JsonObject treaty = Find (boosts, "bid", JsonValue.Create (BoostPeaceTreaty));
			if (treaty == null || target["uid"] == null) {
				return false;
			}

			if (!Bool (request["f"]) && Text (request["e"]) != "act.aad") {
				Error (session, ErrorPeaceTreaty);
				return true;
			}

			boosts.Remove (treaty);
			session.Send (Event ("bst.del", "bst", treaty));
			return false;
		}

		/// <summary>act.lsh {cid, mkk, iid, c}: c of the item shield the gathering march (mrq.upd) and its field (lcn.upd).</summary>
		private void ShieldField (Session session, JsonObject request)
		{
			QueueTimer timer = FindTimer (request);
			JsonObject item = Find (GameDictionary.Value["items"].AsArray (), "itemId", request["iid"]);
			long count = Math.Max (1, Long (request["c"]));
			if (timer == null || timer.Prefix != "mrq" || Int (timer.Entry["did"]) != MarchMining || item == null) {
				Error (session, ErrorParameters);
				return;
			}

			if (!TakeItems (session, Int (request["iid"]), count)) {
				return;
			}

			ShieldMarch (session, timer, item, count);
			Ack (session, "act.lsh");
		}

		/// <summary>act.itbu or act.itu {iid, cid, c} of a field shield (GlobalProtection): paid for (bought, or taken from
		/// the items), it shields the city's gathering march; false for another item.</summary>
		private bool UseFieldShield (Session session, JsonObject request, Func<Session, int, long, bool> pay)
		{
			JsonObject item = Find (GameDictionary.Value["items"].AsArray (), "itemId", request["iid"]);
			if (Int (item?["itemType"]) != ItemGlobalProtection) {
				return false;
			}

			QueueTimer timer = _timers.Find (queued => queued.Prefix == "mrq" && queued.CityId == Int (request["cid"]) && Int (queued.Entry["did"]) == MarchMining);
			long count = Math.Max (1, Long (request["c"]));
			if (timer == null) {
				Error (session, ErrorParameters);
			} else if (pay (session, Int (request["iid"]), count)) {
				ShieldMarch (session, timer, item, count);
				Ack (session, Text (request["e"]));
			}

			return true;
		}

		/// <summary>The march's shield (mrq.upd) and its field's guard (lcn.upd) last count times the item's time more.</summary>
		private void ShieldMarch (Session session, QueueTimer timer, JsonObject item, long count)
		{
			JsonObject old = timer.Entry["bst"]?[0]?.AsObject ();
			long seconds = Long (item["time"]) * count + (old == null ? 0 : Math.Max (0, Long (old["t"]) - Now));
			var shield = new JsonObject { ["bid"] = BoostMiningShield, ["t"] = Now + seconds, ["s"] = seconds };
			timer.Entry["bst"] = new JsonArray (shield);
			session.Send (QueueEvent (timer, "upd"));
			var guard = (JsonObject)shield.DeepClone ();
			guard["bid"] = BoostShield;
			Field (timer.Entry)["bst"] = new JsonArray (guard);
			SetGatherer (session, timer.Entry, _state["user"]);
		}

		private void ScanShield (Session session, JsonObject request)
		{
			JsonObject target = Target (Int (request["x"]), Int (request["y"]), Int (request["kid"]));
			if (Int (target["lcn"]["lid"]) == LocationEmpty) {
				Error (session, ErrorParameters);
				return;
			}

			long price = Long (_state["scanShieldPrice"]);
			long money = Long (_state["money"]);
			if (money < price) {
				Error (session, ErrorMoneyNotEnough);
				return;
			}

			_state["money"] = money - price;
			session.Send (new JsonObject { ["e"] = "usr.mny", ["mny"] = money - price });
			var mail = new JsonObject {
				["mkk"] = MailKey (), ["gid"] = MailReports, ["tid"] = MailCityShield, ["u"] = true, ["tm"] = Now,
				["usr"] = target.DeepClone (), ["lcn"] = target
			};
			JsonArray boosts = target["lcn"]["bst"] as JsonArray ?? new JsonArray ();
			JsonObject shield = Find (boosts, "bid", JsonValue.Create (BoostCityDefence)) ?? Find (boosts, "bid", JsonValue.Create (BoostShield));
			if (shield != null) {
				DateTimeOffset end = DateTimeOffset.UtcNow.AddSeconds (Long (shield["t"]));
				mail["et"] = end.ToString ("o");
				if (shield["s"] != null) {
					mail["st"] = end.AddSeconds (-Long (shield["s"])).ToString ("o");
				}
			}

			_state["mails"].AsArray ().Add (mail);
			session.Send (Event ("mal.add", "mal", mail));
			session.Send (MailCounters (MailReports));
			Ack (session, "act.ssb");
		}
	}
}
