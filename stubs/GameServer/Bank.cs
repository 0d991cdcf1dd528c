// Stands in for the game server: the bank's offers and store products, the VIP status, the rate-us request and the
// news, sent at login from the state file; a refresh of the offers (act.rfp) sends them anew. No purchase is ever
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
			handlers["act.prm"] = ActivatePromoCode;
		}

		/// <summary>What the player's account holds beside the city at login: bank, VIP, rate us and news.</summary>
		private void SendAccount (Session session)
		{
			session.Send (new JsonObject { ["e"] = "prd.add", ["bnk"] = _state["bankProducts"].DeepClone () });
			session.Send (new JsonObject { ["e"] = "bnk.add", ["bnk"] = _state["bankOffers"].DeepClone () });
			if (_state["vip"] is JsonObject vip) {
				session.Send (new JsonObject { ["e"] = "vps.add", ["vps"] = vip.DeepClone () });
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
