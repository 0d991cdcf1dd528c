// Stands in for the game server: the throne of the throne kingdom and those who held it. The state's "throneWinners"
// are the emperors, each at the throne's cell (x, y) with his profile (usr), the time he took it (t), how long he
// held it (cd) and whether his reign is over (ie). They are sent at login (cap.awl) and listed page by page on
// act.cwl (cap.cwl, with the total ttl). The emperor (the current winner, ie false) hands the throne to a clansman
// (act.tcl: the throne's location and the winner are his), sends the gifts of the state's "emperorGifts" (act.cwpl ->
// cap.cwpl; act.cwps uses one up, u of c, and tells it, pop.add), lets the emperor take one armor of the state's
// "emperorArmors" (act.cwa -> cap.cwa, aid of the dictionary's armors, c its class, t taken; act.cwt) and gives the decrees of the state's "decrees" (act.lnd -> ndg.lst, those
// nobody holds with u; act.snd: a kingdom holds it, wld.knd, and the player of that kingdom is told, ndgn.add).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using static GameServer.LenientJson;

namespace GameServer
{
	public partial class Game
	{
		// LocationType of the server API.
		private const int LocationThrone = 47;
		// PopupMessageType of the server API.
		private const int PopupEmperorGiftSent = 93;

		private void AddThroneHandlers (Dictionary<string, Action<Session, JsonObject>> handlers)
		{
			handlers["act.cwl"] = RequestThroneWinners;
			handlers["act.tcl"] = TransferThrone;
			handlers["act.cwpl"] = (session, request) => {
				session.Send (new JsonObject { ["e"] = "cap.cwpl", ["prs"] = EmperorGifts ().DeepClone () });
				Ack (session, "act.cwpl");
			};
			handlers["act.cwps"] = SendEmperorGift;
			handlers["act.cwa"] = (session, request) => {
				session.Send (new JsonObject { ["e"] = "cap.cwa", ["arm"] = EmperorArmors ().DeepClone () });
				Ack (session, "act.cwa");
			};
			handlers["act.cwt"] = TakeEmperorArmor;
			handlers["act.lnd"] = RequestDecrees;
			handlers["act.snd"] = GiveDecree;
		}

		/// <summary>The current emperor, or null.</summary>
		private JsonObject Emperor ()
		{
			foreach (JsonNode winner in ThroneWinners ()) {
				if (!Bool (winner["ie"])) {
					return winner.AsObject ();
				}
			}

			return null;
		}

		private bool IsEmperor ()
		{
			return Int (Emperor ()?["usr"]?["uid"]) == Int (_state["user"]["uid"]);
		}

		/// <summary>act.tcl {uid, kid, x, y}: the emperor hands the throne to a clansman: its location and the reign are his.</summary>
		private void TransferThrone (Session session, JsonObject request)
		{
			JsonObject heir = Profile (Int (request["uid"]));
			if (!IsEmperor () || heir == null) {
				Error (session, ErrorParameters);
				return;
			}

			var holder = (JsonObject)heir.DeepClone ();
			holder.Remove ("lcn");
			Emperor ()["usr"] = heir.DeepClone ();
			foreach (JsonNode location in _state["locations"].AsArray ()) {
				if (Int (location["lid"]) == LocationThrone) {
					location["usr"] = holder;
					session.Send (new JsonObject { ["e"] = "lcn.upd", ["cs"] = new JsonArray (location.DeepClone ()) });
				}
			}

			Ack (session, "act.tcl");
			SendThroneWinners (session);
		}

		private JsonArray EmperorGifts ()
		{
			return (_state["emperorGifts"] ??= new JsonArray ()).AsArray ();
		}

		/// <summary>act.cwps {iid, uid}: the emperor sends one of a gift still left to a player.</summary>
		private void SendEmperorGift (Session session, JsonObject request)
		{
			JsonObject gift = Find (EmperorGifts (), "iid", request["iid"]);
			if (!IsEmperor () || gift == null || Int (gift["u"]) >= Int (gift["c"]) || Profile (Int (request["uid"])) == null) {
				Error (session, ErrorParameters);
				return;
			}

			gift["u"] = Int (gift["u"]) + 1;
			// The send panel waits for the popup until the answer ends its request.
			session.Send (new JsonObject { ["e"] = "pop.add", ["t"] = PopupEmperorGiftSent, ["iid"] = Int (request["iid"]), ["uid"] = Int (request["uid"]) });
			Ack (session, "act.cwps");
			session.Send (new JsonObject { ["e"] = "cap.cwpl", ["prs"] = EmperorGifts ().DeepClone () });
		}

		private JsonArray EmperorArmors ()
		{
			return (_state["emperorArmors"] ??= new JsonArray ()).AsArray ();
		}

		/// <summary>act.cwt {aid}: the emperor takes one armor of the state's "emperorArmors", once a reign (t).</summary>
		private void TakeEmperorArmor (Session session, JsonObject request)
		{
			JsonObject armor = Find (EmperorArmors (), "aid", request["aid"]);
			if (!IsEmperor () || armor == null || EmperorArmors ().Any (listed => Bool (listed["t"]))) {
				Error (session, ErrorParameters);
				return;
			}

			armor["t"] = true;
			GiveArmor (session, Int (armor["aid"]), 1);
			Ack (session, "act.cwt");
		}

		/// <summary>act.lnd {u}: the decrees with their holders, or (u) those nobody holds.</summary>
		private void RequestDecrees (Session session, JsonObject request)
		{
			var list = new JsonArray ();
			JsonArray given = (_state["decreesGiven"] ??= new JsonArray ()).AsArray ();
			foreach (JsonNode decree in (_state["decrees"] ?? new JsonArray ()).AsArray ()) {
				JsonObject holder = Find (given, "id", decree);
				if (holder != null && !Bool (request["u"])) {
					list.Add (holder.DeepClone ());
				} else if (holder == null) {
					list.Add (new JsonObject { ["id"] = Int (decree), ["kid"] = ThroneKingdomId () });
				}
			}

			session.Send (new JsonObject { ["e"] = "ndg.lst", ["dgn"] = list });
			Ack (session, "act.lnd");
		}

		/// <summary>act.snd {tid, did}: the emperor gives a decree nobody holds to a kingdom (tid): the kingdom holds it (wld.knd),
		/// and the player is told of one his kingdom is given (ndgn.add).</summary>
		private void GiveDecree (Session session, JsonObject request)
		{
			JsonArray given = (_state["decreesGiven"] ??= new JsonArray ()).AsArray ();
			JsonObject kingdom = Find (_state["kingdoms"].AsArray (), "kid", request["tid"]);
			if (!IsEmperor () || kingdom == null || Find (given, "id", request["did"]) != null) {
				Error (session, ErrorParameters);
				return;
			}

			var decree = new JsonObject { ["id"] = Int (request["did"]), ["st"] = Now, ["kid"] = Int (request["tid"]) };
			given.Add (decree);
			kingdom["dgn"] = decree.DeepClone ();
			Ack (session, "act.snd");
			session.Send (new JsonObject { ["e"] = "wld.knd", ["knd"] = _state["kingdoms"].DeepClone () });
			if (Int (request["tid"]) == Int (_state["user"]["lcn"]?["kid"])) {
				session.Send (new JsonObject { ["e"] = "ndgn.add", ["did"] = new JsonArray (Int (request["did"])) });
			}
		}

		/// <summary>cap.awl: the emperors, of the throne kingdom.</summary>
		private void SendThroneWinners (Session session)
		{
			session.Send (new JsonObject { ["e"] = "cap.awl", ["kid"] = ThroneKingdomId (), ["win"] = ThroneWinners ().DeepClone () });
		}

		/// <summary>act.cwl {kid, lid, x, y, f, c}: c emperors from the f-th on.</summary>
		private void RequestThroneWinners (Session session, JsonObject request)
		{
			JsonArray winners = ThroneWinners ();
			var page = new JsonArray ();
			for (int i = Math.Max (0, Int (request["f"])); i < winners.Count && page.Count < Int (request["c"]); i++) {
				page.Add (winners[i].DeepClone ());
			}

			session.Send (new JsonObject { ["e"] = "cap.cwl", ["kid"] = Int (request["kid"]), ["ttl"] = winners.Count, ["win"] = page });
			Ack (session, "act.cwl");
		}

		private JsonArray ThroneWinners ()
		{
			return (_state["throneWinners"] ?? new JsonArray ()).AsArray ();
		}

		/// <summary>The kingdom of the throne's location.</summary>
		private int ThroneKingdomId ()
		{
			foreach (JsonNode location in _state["locations"].AsArray ()) {
				if (Int (location["lid"]) == LocationThrone) {
					return Int (location["kid"]);
				}
			}

			return 0;
		}
	}
}
