// Stands in for the game server: the forge, the storehouse and the jewelry workshop as the client's CraftPlugin and
// HeroPlugin ask for them (crafting an armor on a timer, equipping the hero and taking it off, disassembling, crafting and inserting
// jewels and runes, taking them out, combining rune fragments, saving, renaming and deleting the hero's sets, a new one
// only with its set points), and what the player owns of them at login, from the state file and
// kept for the run. The state's "armors" are the storehouse's, "materials", "jewels", "runes" and "runeFragments"
// what the player holds (per class "cls"), "craftTime" the seconds a craft takes, "runeFragmentsPerRune" how many
// fragments make a rune and "armorMaterials" the materials (mid, count c) a disassembled armor gives back.
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;
using static GameServer.LenientJson;

namespace GameServer
{
	public partial class Game
	{
		private void AddEquipmentHandlers (Dictionary<string, Action<Session, JsonObject>> handlers)
		{
			handlers["act.crs"] = CraftArmor;
			handlers["act.asd"] = SpeedUpQueue;
			handlers["act.acm"] = CompleteQueue;
			handlers["act.acc"] = CancelQueue;
			handlers["act.arr"] = DestroyArmor;
			handlers["act.gaa2"] = EquipHero;
			handlers["act.gar2"] = TakeOffHero;
			handlers["act.scj"] = (session, request) => CraftStone (session, request, "jct", "jkk", "jid");
			handlers["act.scrc"] = (session, request) => CraftStone (session, request, "rct", "rkk", "rid");
			handlers["act.inj"] = (session, request) => InsertStone (session, request, "jewels", "jwr", "jid", "jsid");
			handlers["act.inr"] = (session, request) => InsertStone (session, request, "runes", "run", "rid", "rsid");
			handlers["act.rmj"] = (session, request) => RemoveStone (session, request, "jewels", "jwr", "jid", "jsid");
			handlers["act.rmr"] = (session, request) => RemoveStone (session, request, "runes", "run", "rid", "rsid");
			handlers["act.cbr"] = CombineRune;
			handlers["act.sec"] = (session, request) => SaveHeroSet (session, request, true);
			handlers["act.seu"] = (session, request) => SaveHeroSet (session, request, false);
			handlers["act.sen"] = RenameHeroSet;
			handlers["act.sed"] = DeleteHeroSet;
		}

		/// <summary>What the player owns of the aces, armors, materials, jewels and runes, sent at login.</summary>
		private void SendEquipment (Session session)
		{
			session.Send (new JsonObject { ["e"] = "ace.lst", ["aces"] = _state["aces"].DeepClone () });
			session.Send (new JsonObject { ["e"] = "arm.add", ["arm"] = _state["armors"].DeepClone () });
			session.Send (new JsonObject { ["e"] = "mat.add", ["mat"] = _state["materials"].DeepClone () });
			session.Send (new JsonObject { ["e"] = "jwr.add", ["jwr"] = _state["jewels"].DeepClone () });
			session.Send (new JsonObject { ["e"] = "run.add", ["run"] = _state["runes"].DeepClone () });
			session.Send (new JsonObject { ["e"] = "rft.add", ["rft"] = _state["runeFragments"].DeepClone () });
		}

		/// <summary>The craft takes one of each chosen material and the armors given up, and queues the armor.</summary>
		private void CraftArmor (Session session, JsonObject request)
		{
			int quality = 1;
			foreach (JsonNode material in request["mtr"]?.AsArray () ?? new JsonArray ()) {
				if (!TakeStone (session, "materials", "mat", "mid", material["mid"], Int (material["qid"]), 1)) {
					Error (session, ErrorParameters);
					return;
				}

				quality = Math.Max (quality, Int (material["qid"]));
			}

			foreach (JsonNode given in request["arm"]?.AsArray () ?? new JsonArray ()) {
				JsonObject armor = Find (_state["armors"].AsArray (), "akk", given["akk"]);
				if (armor != null) {
					_state["armors"].AsArray ().Remove (armor);
					session.Send (Event ("arm.del", "arm", armor));
				}
			}

			var craft = new JsonObject { ["aid"] = Int (request["aid"]), ["qid"] = quality };
			StartTimer (session, "cft", "ckk", Int (request["cid"]), craft, Long (_state["craftTime"]));
			Ack (session, "act.crs");
		}

		/// <summary>A finished craft gives its armor, a finished jewel or rune craft its stones.</summary>
		private void CompleteCraft (Session session, QueueTimer timer)
		{
			JsonObject entry = timer.Entry;
			if (timer.Prefix == "cft") {
				GiveArmor (session, Int (entry["aid"]), Int (entry["qid"]));
			} else if (timer.Prefix == "jct") {
				AddStone (session, "jewels", "jwr", "jid", entry["tid"], Int (entry["qid"]), Long (entry["c"]));
			} else if (timer.Prefix == "rct") {
				AddStone (session, "runes", "run", "rid", entry["tid"], Int (entry["qid"]), Long (entry["c"]));
			}
		}

		/// <summary>A new armor of the dictionary's id and the quality, in the storehouse (arm.add).</summary>
		private void GiveArmor (Session session, int armorId, int quality)
		{
			int key = 1;
			foreach (JsonNode armor in _state["armors"].AsArray ()) {
				key = Math.Max (key, Int (armor["akk"]) + 1);
			}

			foreach (JsonNode city in _state["cities"].AsArray ()) {
				foreach (JsonNode armor in city["hero"]["arm"]?.AsArray () ?? new JsonArray ()) {
					key = Math.Max (key, Int (armor["akk"]) + 1);
				}
			}

			var made = new JsonObject {
				["akk"] = key, ["aid"] = armorId, ["uid"] = "a" + key, ["qid"] = quality,
				["jwr"] = new JsonArray (), ["run"] = new JsonArray ()
			};
			_state["armors"].AsArray ().Add (made);
			session.Send (Event ("arm.add", "arm", made));
		}

		private void DestroyArmor (Session session, JsonObject request)
		{
			JsonObject armor = Find (_state["armors"].AsArray (), "akk", request["akk"]);
			if (armor == null) {
				Error (session, ErrorParameters);
				return;
			}

			_state["armors"].AsArray ().Remove (armor);
			session.Send (Event ("arm.del", "arm", armor));
			// Part of the materials come back, of the armor's class.
			foreach (JsonNode material in _state["armorMaterials"]?[Text (armor["aid"])]?.AsArray () ?? new JsonArray ()) {
				AddStone (session, "materials", "mat", "mid", material["mid"], Int (armor["qid"]), Long (material["c"]));
			}

			Ack (session, "act.arr");
		}

		/// <summary>The armor leaves the storehouse for the hero's slot; one worn there goes back.</summary>
		private void EquipHero (Session session, JsonObject request)
		{
			JsonObject city = City (Int (request["cid"]));
			JsonObject armor = Find (_state["armors"].AsArray (), "akk", request["akk"]);
			if (city == null || armor == null) {
				Error (session, ErrorParameters);
				return;
			}

			JsonObject hero = city["hero"].AsObject ();
			WearArmor (session, hero, armor, request["sid"]);
			session.Send (new JsonObject { ["e"] = "her.arm", ["cid"] = Int (request["cid"]), ["her"] = hero.DeepClone () });
			Ack (session, "act.gaa2");
		}

		/// <summary>The armor of the hero's slot goes back to the storehouse.</summary>
		private void TakeOffHero (Session session, JsonObject request)
		{
			JsonObject hero = City (Int (request["cid"]))?["hero"]?.AsObject ();
			if (hero == null || !TakeOffArmor (session, hero, request["sid"])) {
				Error (session, ErrorParameters);
				return;
			}

			session.Send (new JsonObject { ["e"] = "her.arm", ["cid"] = Int (request["cid"]), ["her"] = hero.DeepClone () });
			Ack (session, "act.gar2");
		}

		/// <summary>The armor leaves the storehouse for the wearer's slot (his "arm"); one worn there goes back.</summary>
		private void WearArmor (Session session, JsonObject wearer, JsonObject armor, JsonNode slot)
		{
			wearer["arm"] ??= new JsonArray ();
			TakeOffArmor (session, wearer, slot);
			_state["armors"].AsArray ().Remove (armor);
			armor["sid"] = Int (slot);
			wearer["arm"].AsArray ().Add (armor);
			session.Send (Event ("arm.del", "arm", armor));
		}

		/// <summary>The armor of the wearer's slot goes back to the storehouse; false when the slot holds none.</summary>
		private bool TakeOffArmor (Session session, JsonObject wearer, JsonNode slot)
		{
			JsonObject worn = wearer["arm"] == null ? null : Find (wearer["arm"].AsArray (), "sid", slot);
			if (worn == null) {
				return false;
			}

			wearer["arm"].AsArray ().Remove (worn);
			_state["armors"].AsArray ().Add (worn);
			session.Send (Event ("arm.add", "arm", worn));
			return true;
		}

		/// <summary>A jewel or rune craft of the class: a stone of a higher class takes stones of the class below, and the class's price.</summary>
		private void CraftStone (Session session, JsonObject request, string prefix, string keyField, string typeField)
		{
			int quality = Int (request["clid"]);
			long count = Math.Max (1, Long (request["c"]));
			string list = prefix == "jct" ? "jewels" : "runes";
			string key = prefix == "jct" ? "jwr" : "run";
			JsonObject city = City (Int (request["cid"]));
			JsonArray prices = StonePrices (prefix == "jct" ? "jewelries" : "runes", request[typeField], quality, Int (request["oid"]));
			int shortage = city == null ? ErrorCityNotFound : PriceShortage (city, prices, count);
			if (shortage != 0) {
				Error (session, shortage);
				return;
			}

			if (quality > 1 && !TakeStone (session, list, key, typeField, request[typeField], quality - 1, count * Long (_state["stoneCombineCount"]))) {
				Error (session, ErrorParameters);
				return;
			}

			PayPrices (session, city, prices, count);

			var craft = new JsonObject { ["tid"] = Int (request[typeField]), ["qid"] = quality, ["c"] = count };
			StartTimer (session, prefix, keyField, Int (request["cid"]), craft, Long (_state["craftTime"]));
			Ack (session, Text (request["e"]));
		}

		/// <summary>Puts a held jewel or rune in the armor's slot, in the storehouse or on the hero.</summary>
		private void InsertStone (Session session, JsonObject request, string list, string key, string typeField, string slotField)
		{
			int cityId = Int (request["cid"]);
			JsonObject hero = City (cityId)?["hero"]?.AsObject ();
			JsonObject armor = Find (_state["armors"].AsArray (), "akk", request["akk"]);
			JsonObject worn = armor == null && hero?["arm"] != null ? Find (hero["arm"].AsArray (), "akk", request["akk"]) : null;
			if ((armor ?? worn) == null || !TakeStone (session, list, key, typeField, request[typeField], Int (request["clid"]), 1)) {
				Error (session, ErrorParameters);
				return;
			}

			(armor ?? worn)[key].AsArray ().Add (new JsonObject { ["sid"] = Int (request[slotField]), [typeField] = Int (request[typeField]), ["qid"] = Int (request["clid"]) });
			if (armor != null) {
				session.Send (Event ("arm.upd", "arm", armor));
			} else {
				session.Send (new JsonObject { ["e"] = "her.arm", ["cid"] = cityId, ["her"] = hero.DeepClone () });
			}

			Ack (session, Text (request["e"]));
		}

		/// <summary>Takes the jewel or rune out of the armor's slot: bought out with gold (m) or an item (iid) it goes back to the player, else it breaks.</summary>
		private void RemoveStone (Session session, JsonObject request, string list, string key, string typeField, string slotField)
		{
			int cityId = Int (request["cid"]);
			JsonObject hero = City (cityId)?["hero"]?.AsObject ();
			JsonObject armor = Find (_state["armors"].AsArray (), "akk", request["akk"]);
			JsonObject worn = armor == null && hero?["arm"] != null ? Find (hero["arm"].AsArray (), "akk", request["akk"]) : null;
			JsonObject stone = (armor ?? worn) == null ? null : Find ((armor ?? worn)[key].AsArray (), "sid", request[slotField]);
			if (stone == null) {
				Error (session, ErrorParameters);
				return;
			}

			(armor ?? worn)[key].AsArray ().Remove (stone);
			if (armor != null) {
				session.Send (Event ("arm.upd", "arm", armor));
			} else {
				session.Send (new JsonObject { ["e"] = "her.arm", ["cid"] = cityId, ["her"] = hero.DeepClone () });
			}

			if (Bool (request["m"]) || Int (request["iid"]) != 0) {
				AddStone (session, list, key, typeField, stone[typeField], Int (stone["qid"]), 1);
			}

			Ack (session, Text (request["e"]));
		}

		/// <summary>Saves the hero's armors and skills in the set's slot (act.sec with its name "n", or act.seu over a saved one), kept in the hero's "sets".</summary>
		private void SaveHeroSet (Session session, JsonObject request, bool create)
		{
			int cityId = Int (request["cid"]);
			JsonObject hero = City (cityId)?["hero"]?.AsObject ();
			JsonObject set = hero?["sets"] == null ? null : Find (hero["sets"].AsArray (), "sid", request["sid"]);
			if (hero == null || (set == null) != create || (create && string.IsNullOrWhiteSpace (Text (request["n"])))) {
				Error (session, ErrorParameters);
				return;
			}

			// A new set needs the hero's set points ("setPoints") to reach the dictionary's requeredPoints of its slot.
			JsonObject slot = Find (GameDictionary.Value["heroSets"].AsArray (), "setId", request["sid"]);
			if (create && (slot == null || Long (hero["setPoints"]) < Long (slot["requeredPoints"]))) {
				Error (session, ErrorParameters);
				return;
			}

			if (create) {
				set = new JsonObject { ["sid"] = Int (request["sid"]), ["n"] = Text (request["n"]) };
				hero["sets"] ??= new JsonArray ();
				hero["sets"].AsArray ().Add (set);
			}

			set["arm"] = hero["arm"]?.DeepClone () ?? new JsonArray ();
			set["skl"] = hero["skl"]?.DeepClone () ?? new JsonArray ();
			session.Send (new JsonObject { ["e"] = create ? "set.add" : "set.upd", ["cid"] = cityId, ["set"] = new JsonArray (set.DeepClone ()) });
			Ack (session, Text (request["e"]));
		}

		private void RenameHeroSet (Session session, JsonObject request)
		{
			int cityId = Int (request["cid"]);
			JsonNode sets = City (cityId)?["hero"]?["sets"];
			JsonObject set = sets == null ? null : Find (sets.AsArray (), "sid", request["sid"]);
			if (set == null || string.IsNullOrWhiteSpace (Text (request["n"]))) {
				Error (session, ErrorParameters);
				return;
			}

			set["n"] = Text (request["n"]);
			session.Send (new JsonObject { ["e"] = "set.upd", ["cid"] = cityId, ["set"] = new JsonArray (set.DeepClone ()) });
			Ack (session, "act.sen");
		}

		private void DeleteHeroSet (Session session, JsonObject request)
		{
			int cityId = Int (request["cid"]);
			JsonNode sets = City (cityId)?["hero"]?["sets"];
			JsonObject set = sets == null ? null : Find (sets.AsArray (), "sid", request["sid"]);
			if (set == null) {
				Error (session, ErrorParameters);
				return;
			}

			sets.AsArray ().Remove (set);
			session.Send (new JsonObject { ["e"] = "set.del", ["cid"] = cityId, ["set"] = new JsonArray (set.DeepClone ()) });
			Ack (session, "act.sed");
		}

		/// <summary>Fragments of a rune make whole runes of the first class.</summary>
		private void CombineRune (Session session, JsonObject request)
		{
			long count = Math.Max (1, Long (request["c"]));
			JsonObject fragment = Find (_state["runeFragments"].AsArray (), "fid", request["rid"]);
			long needed = count * Long (_state["runeFragmentsPerRune"]);
			if (fragment == null || Long (fragment["c"]) < needed) {
				Error (session, ErrorParameters);
				return;
			}

			fragment["c"] = Long (fragment["c"]) - needed;
			session.Send (Event ("rft.upd", "rft", fragment));
			AddStone (session, "runes", "run", "rid", request["rid"], 1, count);
			Ack (session, "act.cbr");
		}

		// CityError.ResourceNotEnough of the server API.
		private const int ErrorResourceNotEnough = 205;
		// ObtainType: the dictionary's Virtual obtain holds the resource price, its Real one the gold price.
		private const int ObtainResources = 1;
		private const int ObtainVirtual = 19;
		private const int ObtainReal = 12;

		/// <summary>The prices of the dictionary's stone (jewelries or runes, by "_id") for its class, of the obtain the request pays with: resources (oid 1) or gold (oid 2); none for any other.</summary>
		private static JsonArray StonePrices (string section, JsonNode type, int quality, int obtainType)
		{
			int wanted = obtainType == ObtainResources ? ObtainVirtual : obtainType == ObtainMoney ? ObtainReal : 0;
			JsonObject stone = Find (GameDictionary.Value[section].AsArray (), "_id", type);
			JsonObject level = stone == null ? null : Find (stone["levels"].AsArray (), "materialClass", JsonValue.Create (quality));
			JsonNode obtains = level?["materialQuality"]?["obtainsContainer"]?["obtains"];
			JsonObject obtain = obtains == null ? null : Find (obtains.AsArray (), "obtainType", JsonValue.Create (wanted));
			return obtain?["prices"]?.AsArray () ?? new JsonArray ();
		}

		/// <summary>0 when the city's resources (price type 3) and the player's gold (type 2) cover count times the prices, else the error code.</summary>
		private int PriceShortage (JsonObject city, JsonArray prices, long count)
		{
			long gold = 0;
			foreach (JsonNode price in prices) {
				if (Int (price["type"]) == 2) {
					gold += Long (price["value"]) * count;
				} else if (Int (price["type"]) == 3) {
					JsonObject resource = Find (city["resources"].AsArray (), "rid", price["resourceId"]);
					if (resource == null || ResourceValue (resource) < Long (price["value"]) * count) {
						return ErrorResourceNotEnough;
					}
				}
			}

			return gold > Long (_state["money"]) ? ErrorMoneyNotEnough : 0;
		}

		/// <summary>Takes count times the prices: the city's resources (rss.upd) and the gold (usr.mny).</summary>
		private void PayPrices (Session session, JsonObject city, JsonArray prices, long count)
		{
			foreach (JsonNode price in prices) {
				long value = Long (price["value"]) * count;
				if (Int (price["type"]) == 2) {
					_state["money"] = Long (_state["money"]) - value;
					session.Send (new JsonObject { ["e"] = "usr.mny", ["mny"] = Long (_state["money"]) });
				} else if (Int (price["type"]) == 3) {
					JsonObject resource = Find (city["resources"].AsArray (), "rid", price["resourceId"]);
					resource["v"] = ResourceValue (resource) - value;
					resource["at"] = Now;
					session.Send (Event ("rss.upd", "rss", resource).With (Int (city["cid"])));
				}
			}
		}

		private bool TakeStone (Session session, string list, string key, string typeField, JsonNode type, int quality, long count)
		{
			JsonObject stone = Find (_state[list].AsArray (), typeField, type);
			JsonObject held = stone == null ? null : Find (stone["cls"].AsArray (), "cid", quality);
			if (held == null || Long (held["c"]) < count) {
				return false;
			}

			held["c"] = Long (held["c"]) - count;
			session.Send (Event (key + ".upd", key, stone));
			return true;
		}

		private void AddStone (Session session, string list, string key, string typeField, JsonNode type, int quality, long count)
		{
			JsonObject stone = Find (_state[list].AsArray (), typeField, type);
			bool added = stone == null;
			if (added) {
				stone = new JsonObject { [typeField] = Int (type), ["cls"] = new JsonArray () };
				_state[list].AsArray ().Add (stone);
			}

			JsonObject held = Find (stone["cls"].AsArray (), "cid", quality);
			if (held == null) {
				// The client adds an added class's count to what it holds, and updates only the classes it knows.
				held = new JsonObject { ["cid"] = quality, ["c"] = 0 };
				stone["cls"].AsArray ().Add (held);
				added = true;
			}

			held["c"] = Long (held["c"]) + count;
			session.Send (added ? Event (key + ".add", key, new JsonObject { [typeField] = Int (type), ["cls"] = new JsonArray (new JsonObject { ["cid"] = quality, ["c"] = count }) }) : Event (key + ".upd", key, stone));
		}
	}
}
