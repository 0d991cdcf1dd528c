// Stands in for the game server: the counselors of the council as the client's CounselorPlugin asks for them (the
// list, hiring, activating, raising the quality, experience items, skills and their reset, armor), answered from the
// state file and kept for the run. The state's "counselors" are the player's, "activeCounselor" the active one's id,
// "counselorNew" what a hired one starts with (its open armor slots "slt"), "counselorItem" the item hiring and raising
// pay in and "counselorPrices" how many of it each quality costs; "counselorXpItems" the experience an item gives,
// "counselorLevelXp" the experience each level needs (from level 1 up, each bringing a skill point "sk") and
// "counselorResetItem" the item a reset of the skills takes.
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;
using static GameServer.LenientJson;

namespace GameServer
{
	public partial class Game
	{
		private void AddCounselorHandlers (Dictionary<string, Action<Session, JsonObject>> handlers)
		{
			handlers["act.cls"] = ListCounselors;
			handlers["act.csa"] = HireCounselor;
			handlers["csl.act"] = ActivateCounselor;
			handlers["csl.upg"] = UpgradeCounselor;
			handlers["csl.itm"] = UseCounselorItem;
			handlers["act.csu"] = UpgradeCounselorSkill;
			handlers["act.csd"] = ResetCounselorSkills;
			handlers["act.caa"] = AddCounselorArmor;
			handlers["act.car"] = RemoveCounselorArmor;
		}

		private void ListCounselors (Session session, JsonObject request)
		{
			int cityId = Int (request["cid"]);
			session.Send (new JsonObject { ["e"] = "csl.lst", ["cid"] = cityId, ["csl"] = _state["counselors"].DeepClone () });
			JsonObject active = Find (_state["counselors"].AsArray (), "id", _state["activeCounselor"]);
			if (active != null) {
				session.Send (new JsonObject { ["e"] = "csl.acu", ["cid"] = cityId, ["csl"] = active.DeepClone () });
			}

			Ack (session, "act.cls");
		}

		private void HireCounselor (Session session, JsonObject request)
		{
			if (Find (_state["counselors"].AsArray (), "id", request["csl"]) != null) {
				Error (session, ErrorParameters);
				return;
			}

			var counselor = (JsonObject)_state["counselorNew"].DeepClone ();
			if (!PayCounselorQuality (session, Int (counselor["q"]))) {
				return;
			}

			counselor["id"] = Int (request["csl"]);
			_state["counselors"].AsArray ().Add (counselor);
			session.Send (new JsonObject { ["e"] = "csl.add", ["cid"] = Int (request["cid"]), ["csl"] = counselor.DeepClone () });
			Ack (session, "act.csa");
		}

		private void ActivateCounselor (Session session, JsonObject request)
		{
			JsonObject counselor = Find (_state["counselors"].AsArray (), "id", request["csl"]);
			if (counselor == null) {
				Error (session, ErrorParameters);
				return;
			}

			_state["activeCounselor"] = Int (counselor["id"]);
			session.Send (new JsonObject { ["e"] = "csl.acu", ["cid"] = Int (request["cid"]), ["csl"] = counselor.DeepClone () });
			Ack (session, "csl.act");
		}

		/// <summary>Raises the counselor to the next quality, paid in the counselor item.</summary>
		private void UpgradeCounselor (Session session, JsonObject request)
		{
			JsonObject counselor = Find (_state["counselors"].AsArray (), "id", request["csl"]);
			if (counselor == null) {
				Error (session, ErrorParameters);
				return;
			}

			if (!PayCounselorQuality (session, Int (counselor["q"]) + 1)) {
				return;
			}

			counselor["q"] = Int (counselor["q"]) + 1;
			session.Send (new JsonObject { ["e"] = "csl.qty", ["cid"] = Int (request["cid"]), ["csl"] = counselor.DeepClone () });
			Ack (session, "csl.upg");
		}

		/// <summary>An experience item (or its price in gold) raises the counselor's experience; levels follow, each with a skill point.</summary>
		private void UseCounselorItem (Session session, JsonObject request)
		{
			JsonObject counselor = Find (_state["counselors"].AsArray (), "id", request["csl"]);
			JsonNode xp = _state["counselorXpItems"]?[Text (request["iid"])];
			long count = Math.Max (1, Long (request["c"]));
			if (counselor == null || xp == null) {
				Error (session, ErrorParameters);
				return;
			}

			if (Bool (request["m"]) ? !Spend (session, Int (request["iid"]), count) : !TakeItems (session, Int (request["iid"]), count)) {
				return;
			}

			counselor["x"] = Number (counselor["x"]) + Number (xp) * count;
			JsonArray levels = _state["counselorLevelXp"].AsArray ();
			while (Int (counselor["l"]) <= levels.Count && Number (counselor["x"]) >= Number (levels[Int (counselor["l"]) - 1])) {
				counselor["l"] = Int (counselor["l"]) + 1;
				counselor["sk"] = Int (counselor["sk"]) + 1;
			}

			session.Send (new JsonObject { ["e"] = "csl.lvl", ["cid"] = Int (request["cid"]), ["csl"] = counselor.DeepClone () });
			Ack (session, "csl.itm");
		}

		/// <summary>A skill point of the counselor buys the next level of the skill.</summary>
		private void UpgradeCounselorSkill (Session session, JsonObject request)
		{
			JsonObject counselor = Find (_state["counselors"].AsArray (), "id", request["csl"]);
			if (counselor == null || !LearnSkill (counselor, "sk", request["sid"])) {
				Error (session, ErrorParameters);
				return;
			}

			session.Send (new JsonObject { ["e"] = "csl.skl", ["cid"] = Int (request["cid"]), ["csl"] = counselor.DeepClone () });
			Ack (session, "act.csu");
		}

		/// <summary>The reset item, or its price in gold, takes back the counselor's skills and gives their points again.</summary>
		private void ResetCounselorSkills (Session session, JsonObject request)
		{
			JsonObject counselor = Find (_state["counselors"].AsArray (), "id", request["csl"]);
			if (counselor == null) {
				Error (session, ErrorParameters);
				return;
			}

			if (!PayForItem (session, request, Int (_state["counselorResetItem"]))) {
				return;
			}

			ResetSkills (counselor, "sk");
			session.Send (new JsonObject { ["e"] = "csl.skl", ["cid"] = Int (request["cid"]), ["csl"] = counselor.DeepClone () });
			Ack (session, "act.csd");
		}

		/// <summary>The armor leaves the storehouse for the counselor's open slot; one worn there goes back.</summary>
		private void AddCounselorArmor (Session session, JsonObject request)
		{
			JsonObject counselor = Find (_state["counselors"].AsArray (), "id", request["csl"]);
			JsonObject armor = Find (_state["armors"].AsArray (), "akk", request["akk"]);
			if (counselor == null || armor == null || Find (counselor["slt"]?.AsArray () ?? new JsonArray (), "sid", request["sid"]) == null) {
				Error (session, ErrorParameters);
				return;
			}

			WearArmor (session, counselor, armor, request["sid"]);
			session.Send (new JsonObject { ["e"] = "csl.arm", ["cid"] = Int (request["cid"]), ["csl"] = counselor.DeepClone () });
			Ack (session, "act.caa");
		}

		/// <summary>The armor of the counselor's slot goes back to the storehouse.</summary>
		private void RemoveCounselorArmor (Session session, JsonObject request)
		{
			JsonObject counselor = Find (_state["counselors"].AsArray (), "id", request["csl"]);
			if (counselor == null || !TakeOffArmor (session, counselor, request["sid"])) {
				Error (session, ErrorParameters);
				return;
			}

			session.Send (new JsonObject { ["e"] = "csl.arm", ["cid"] = Int (request["cid"]), ["csl"] = counselor.DeepClone () });
			Ack (session, "act.car");
		}

		private bool PayCounselorQuality (Session session, int quality)
		{
			JsonNode count = _state["counselorPrices"][quality.ToString ()];
			if (count == null) {
				Error (session, ErrorParameters);
				return false;
			}

			return TakeItems (session, Int (_state["counselorItem"]), Long (count));
		}
	}
}
