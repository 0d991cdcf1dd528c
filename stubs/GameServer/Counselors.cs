// Stands in for the game server: the counselors of the council as the client's CounselorPlugin asks for them (the
// list, hiring, activating, raising the quality), answered from the state file and kept for the run. The state's
// "counselors" are the player's, "activeCounselor" the active one's id, "counselorNew" what a hired one starts
// with, "counselorItem" the item hiring and raising pay in and "counselorPrices" how many of it each quality costs.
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
