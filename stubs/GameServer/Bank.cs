// Stands in for the game server: the bank's offers and store products, the VIP status (raised by the VIP items), the rate-us request and the
// news (kept read once read, act.nws), sent at login from the state file; a refresh of the offers (act.rfp) sends them anew. No purchase is ever
// confirmed. The rate-us request (usr.rtu) goes out only when the state's rateUs flag (its reason) is set. A promo
// code (act.prm) of the state's promoCodes gives its presents once (prm.suc); another is refused.
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;
using static GameServer.LenientJson;

namespace GameServer
{
	public partial class Game
	{
		private void AddBankHandlers (Dictionary<string, Action<Session, JsonObject>> handlers)
		{
			handlers["act.rfp"] = RefreshOffers;
			handlers["act.nws"] = ReadNews;
			handlers["act.prm"] = ActivatePromoCode;
		}

		/// <summary>What the player's account holds beside the city at login: bank, VIP, rate us and news.</summary>
		private void SendAccount (Session session)
		{
			session.Send (new JsonObject { ["e"] = "prd.add", ["bnk"] = _state["bankProducts"].DeepClone () });
			session.Send (new JsonObject { ["e"] = "bnk.add", ["bnk"] = _state["bankOffers"].DeepClone () });
			if (_state["vip"] is JsonObject vip) {
				session.Send (new JsonObject { ["e"] = "vps.add", ["vps"] = Vip (vip) });
			}

			if (Int (_state["rateUs"]) > 0) {
				session.Send (new JsonObject { ["e"] = "usr.rtu", ["t"] = Int (_state["rateUs"]) });
			}

			session.Send (NewsStatus ());
		}

		/// <summary>The store's products, then the whole list of offers in place of the last.</summary>
		private void RefreshOffers (Session session, JsonObject request)
		{
			session.Send (new JsonObject { ["e"] = "prd.add", ["bnk"] = _state["bankProducts"].DeepClone () });
			session.Send (new JsonObject { ["e"] = "bnk.upd", ["bnk"] = _state["bankOffers"].DeepClone () });
			Ack (session, "act.rfp");
		}

		/// <summary>The VIP status as it stands now: its time ("t", counted from "at", the moment it was set) runs down.</summary>
		private JsonObject Vip (JsonObject vip)
		{
			vip["at"] ??= Now;
			long left = Math.Max (0, Long (vip["t"]) - (Now - Long (vip["at"])));
			return new JsonObject { ["id"] = Int (vip["id"]), ["p"] = Long (vip["p"]), ["sid"] = left > 0 ? 1 : 0, ["t"] = left, ["s"] = Long (vip["s"]) };
		}

		/// <summary>A VIP item of the state's "vipItems" adds its time (t) or points (p); the level is the highest of the
		/// dictionary's levels ("vipLevels", the points each needs) that the points reach (vps.upd).</summary>
		private void ApplyVipItem (Session session, JsonNode vipItem, long count)
		{
			JsonObject vip = _state["vip"].AsObject ();
			long left = Long (Vip (vip)["t"]) + Long (vipItem["t"]) * count;
			long points = Long (vip["p"]) + Long (vipItem["p"]) * count;
			int level = 0;
			foreach (JsonNode needed in _state["vipLevels"].AsArray ()) {
				level += points >= Long (needed) ? 1 : 0;
			}

			vip["id"] = Math.Max (1, level);
			vip["p"] = points;
			vip["t"] = left;
			vip["s"] = Math.Max (left, Long (vip["s"]));
			vip["at"] = Now;
			session.Send (new JsonObject { ["e"] = "vps.upd", ["vps"] = Vip (vip) });
		}

		/// <summary>A news read (act.nws, its id nid) stays read; the answer names it, and the client's unread count drops.</summary>
		private void ReadNews (Session session, JsonObject request)
		{
			JsonObject news = Find (_state["news"].AsArray (), "nid", request["nid"]);
			if (news == null) {
				Error (session, ErrorParameters);
				return;
			}

			news["r"] = true;
			session.Send (new JsonObject { ["e"] = "act.nws", ["nid"] = Int (news["nid"]) });
		}

		/// <summary>The code's presents are given, and told with prm.suc; the code is then used up.</summary>
		private void ActivatePromoCode (Session session, JsonObject request)
		{
			string code = Text (request["p"]);
			if (!(_state["promoCodes"]?[code] is JsonArray presents)) {
				Error (session, ErrorParameters);
				return;
			}

			_state["promoCodes"].AsObject ().Remove (code);
			Award (session, presents);
			session.Send (new JsonObject { ["e"] = "prm.suc", ["prs"] = presents });
			Ack (session, "act.prm");
		}

		/// <summary>usr.nws: the count of news (cnt), of unread ones (nop) and the news themselves (nws).</summary>
		private JsonObject NewsStatus ()
		{
			JsonArray news = _state["news"].AsArray ();
			int unread = 0;
			foreach (JsonNode item in news) {
				unread += Bool (item["r"]) ? 0 : 1;
			}

			return new JsonObject { ["e"] = "usr.nws", ["cnt"] = news.Count, ["nop"] = unread, ["nws"] = news.DeepClone () };
		}
	}
}
