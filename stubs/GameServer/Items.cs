// Stands in for the game server: what a used item gives. The state file's "resourceItems" name the resource (rid)
// and amount (v) an item adds to the city, its "boostItems" the boost (bid), value (v) and seconds (t) an item
// starts, its "armorSlotItems" the storehouse places (maxArmors) an item adds, its "skinItems" the city skin (sid)
// an item puts on the city for seconds (t), its "vipItems" the VIP time (t) or points (p) an item adds (Bank.cs),
// its "bookmarkItems" the bookmarks (bookmarkQuantity) an item adds (bkq.upd);
// other items are only taken.
using System;
using System.Text.Json.Nodes;
using static GameServer.LenientJson;

namespace GameServer
{
	public partial class Game
	{
		/// <summary>Applies count items to the city: its resource grows (rss.upd) or its boost starts (bst.add, bst.upd), or the storehouse grows (inv.upd).</summary>
		private void ApplyItems (Session session, int cityId, int itemId, long count)
		{
			string id = itemId.ToString ();
			JsonNode resourceItem = _state["resourceItems"]?[id];
			JsonObject city = City (cityId);
			if (resourceItem != null && city != null) {
				JsonObject resource = Find (city["resources"].AsArray (), "rid", resourceItem["rid"]);
				resource["v"] = ResourceValue (resource) + Number (resourceItem["v"]) * count;
				resource["at"] = Now;
				session.Send (Event ("rss.upd", "rss", resource).With (cityId));
			}

			JsonNode boostItem = _state["boostItems"]?[id];
			if (boostItem != null) {
				JsonArray boosts = _state["boosts"].AsArray ();
				JsonObject boost = Find (boosts, "bid", boostItem["bid"]);
				string name = boost == null ? "bst.add" : "bst.upd";
				if (boost == null) {
					boost = new JsonObject { ["bid"] = Int (boostItem["bid"]) };
					boosts.Add (boost);
				}

				long seconds = Long (boostItem["t"]) * count;
				boost["v"] = Number (boostItem["v"]);
				boost["iid"] = itemId;
				boost["t"] = seconds;
				boost["s"] = seconds;
				session.Send (Event (name, "bst", boost));
			}

			// The city wears the skin for its time (the city's boostSkin, cty.csu).
			JsonNode skinItem = _state["skinItems"]?[id];
			if (skinItem != null && city != null) {
				long seconds = Long (skinItem["t"]) * count;
				city["boostSkin"] = new JsonObject { ["sid"] = Int (skinItem["sid"]), ["t"] = seconds, ["s"] = seconds, ["at"] = Now };
				session.Send (SkinEvent (cityId, city["boostSkin"].AsObject ()));
			}

			JsonNode vipItem = _state["vipItems"]?[id];
			if (vipItem != null) {
				ApplyVipItem (session, vipItem, count);
			}

			JsonNode slotItem = _state["armorSlotItems"]?[id];
			if (slotItem != null) {
				_state["maxArmors"] = Long (_state["maxArmors"]) + Long (slotItem) * count;
				session.Send (new JsonObject { ["e"] = "inv.upd", ["i"] = Long (_state["maxArmors"]) });
			}

			JsonNode bookmarkItem = _state["bookmarkItems"]?[id];
			if (bookmarkItem != null) {
				_state["bookmarkQuantity"] = Long (_state["bookmarkQuantity"]) + Long (bookmarkItem) * count;
				session.Send (new JsonObject { ["e"] = "bkq.upd", ["bq"] = Long (_state["bookmarkQuantity"]) });
			}
		}

		/// <summary>The city skin event: its sid, and the seconds left (t) of its total (s).</summary>
		private static JsonObject SkinEvent (int cityId, JsonObject skin)
		{
			long left = Math.Max (0, Long (skin["t"]) - (Now - Long (skin["at"])));
			return new JsonObject { ["e"] = "cty.csu", ["cid"] = cityId, ["sid"] = Int (skin["sid"]), ["t"] = left, ["s"] = Long (skin["s"]) };
		}
	}
}
