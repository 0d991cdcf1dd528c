// Stands in for the game server: the hero of a city (appearance, skills, the experience and energy its items give;
// the experience of a city's building levels, Requests.cs)
// as the client's HeroPlugin and ItemPlugin ask for them, answered from the state file and kept for the run. The
// state's "heroItems" tell what an item gives the hero ("x" experience, "sp" energy), "heroLevelXp" the experience
// each hero level needs (from level 1 up), "heroRenameItem", "heroSkinItem" and "heroResetItem" the items a rename, a new
// appearance and a reset of the skills take. Energy rises no higher than the hero's maximum ("spm"). A set points item
// adds its dictionary value to the hero's "setPoints", which a new set needs (Equipment.cs).
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;
using static GameServer.LenientJson;

namespace GameServer
{
	public partial class Game
	{
		private void AddHeroHandlers (Dictionary<string, Action<Session, JsonObject>> handlers)
		{
			handlers["act.hrs"] = ChangeHeroSkin;
			handlers["act.hru"] = UpgradeHeroSkill;
			handlers["act.hrr"] = ResetHeroSkills;
		}

		private void ChangeHeroSkin (Session session, JsonObject request)
		{
			JsonObject city = City (Int (request["cid"]));
			if (city == null) {
				Error (session, ErrorCityNotFound);
				return;
			}

			// The appearance costs the appearance item, or its price in gold.
			int item = Int (_state["heroSkinItem"]);
			if (item != 0 && (Bool (request["m"]) ? !Spend (session, item, 1) : !TakeItems (session, item, 1))) {
				return;
			}

			city["hero"]["sid"] = Int (request["sid"]);
			city["hero"]["hid"] = Int (request["hid"]);
			session.Send (new JsonObject { ["e"] = "her.prf", ["cid"] = Int (request["cid"]), ["her"] = city["hero"].DeepClone () });
			Ack (session, "act.hrs");
		}

		/// <summary>A skill point of the hero buys the next level of the skill.</summary>
		private void UpgradeHeroSkill (Session session, JsonObject request)
		{
			JsonObject city = City (Int (request["cid"]));
			if (city == null) {
				Error (session, ErrorCityNotFound);
				return;
			}

			JsonObject hero = city["hero"].AsObject ();
			if (!LearnSkill (hero, "p", request["sid"])) {
				Error (session, ErrorParameters);
				return;
			}

			session.Send (new JsonObject { ["e"] = "her.prf", ["cid"] = Int (request["cid"]), ["her"] = hero.DeepClone () });
			Ack (session, "act.hru");
		}

		/// <summary>The reset item, or its price in gold, takes back the hero's skills and gives him their points again.</summary>
		private void ResetHeroSkills (Session session, JsonObject request)
		{
			JsonObject city = City (Int (request["cid"]));
			if (city == null) {
				Error (session, ErrorCityNotFound);
				return;
			}

			if (!PayForItem (session, request, Int (_state["heroResetItem"]))) {
				return;
			}

			JsonObject hero = city["hero"].AsObject ();
			ResetSkills (hero, "p");
			session.Send (new JsonObject { ["e"] = "her.prf", ["cid"] = Int (request["cid"]), ["her"] = hero.DeepClone () });
			Ack (session, "act.hrr");
		}

		/// <summary>A skill point of the hero or counselor (its field "points") buys the next level of the skill; false without one.</summary>
		private static bool LearnSkill (JsonObject human, string points, JsonNode skillId)
		{
			if (Int (human[points]) < 1) {
				return false;
			}

			human[points] = Int (human[points]) - 1;
			JsonObject skill = Find (human["skl"].AsArray (), "sid", skillId);
			if (skill == null) {
				skill = new JsonObject { ["sid"] = Int (skillId), ["l"] = 0 };
				human["skl"].AsArray ().Add (skill);
			}

			skill["l"] = Int (skill["l"]) + 1;
			return true;
		}

		// ItemType.PointsForSet.
		private const int ItemPointsForSet = 63;

		/// <summary>The hero's set points (set.upp), sent at login and when an item adds some.</summary>
		private static JsonObject SetPointsEvent (int cityId, JsonNode hero)
		{
			return new JsonObject { ["e"] = "set.upp", ["cid"] = cityId, ["p"] = Long (hero["setPoints"]) };
		}

		/// <summary>Takes back the skills of the hero or counselor and gives their points again.</summary>
		private static void ResetSkills (JsonObject human, string points)
		{
			foreach (JsonNode skill in human["skl"].AsArray ()) {
				human[points] = Int (human[points]) + Int (skill["l"]);
			}

			human["skl"] = new JsonArray ();
		}

		/// <summary>Experience for the city's hero (her.lvl): levels follow, each bringing a skill point.</summary>
		private void GiveHeroXp (Session session, int cityId, double xp)
		{
			if (xp == 0 || !(City (cityId)?["hero"] is JsonObject hero)) {
				return;
			}

			hero["x"] = Number (hero["x"]) + xp;
			JsonArray levels = _state["heroLevelXp"].AsArray ();
			while (Int (hero["l"]) < levels.Count && Number (hero["x"]) >= Number (levels[Int (hero["l"])])) {
				hero["l"] = Int (hero["l"]) + 1;
				hero["p"] = Int (hero["p"]) + 1;
			}

			session.Send (new JsonObject { ["e"] = "her.lvl", ["cid"] = cityId, ["her"] = hero.DeepClone () });
		}

		/// <summary>
		/// What a used item gives the city's hero: experience (levels follow, each bringing a skill point) or energy.
		/// </summary>
		private void ApplyHeroItem (Session session, JsonObject request)
		{
			JsonNode effect = _state["heroItems"]?[Text (request["iid"])];
			JsonObject city = City (Int (request["cid"]));
			long count = Math.Max (1, Long (request["c"]));
			// A set points item (the dictionary's ItemType.PointsForSet) adds its value to the hero's set points (set.upp).
			JsonObject item = Find (GameDictionary.Value["items"].AsArray (), "itemId", request["iid"]);
			if (item != null && Int (item["itemType"]) == ItemPointsForSet && city != null) {
				city["hero"]["setPoints"] = Long (city["hero"]["setPoints"]) + Long (item["value"]) * count;
				session.Send (SetPointsEvent (Int (request["cid"]), city["hero"]));
			}

			if (effect == null || city == null) {
				return;
			}

			JsonObject hero = city["hero"].AsObject ();
			if (effect["x"] != null) {
				GiveHeroXp (session, Int (request["cid"]), Number (effect["x"]) * count);
			}

			if (effect["sp"] != null) {
				hero["sp"] = Math.Min (Number (hero["spm"]), Number (hero["sp"]) + Number (effect["sp"]) * count);
				session.Send (new JsonObject { ["e"] = "her.spl", ["cid"] = Int (request["cid"]), ["her"] = hero.DeepClone () });
			}
		}
	}
}
