// Stands in for the game server's popups (pop.add, PopupMessageType): what the player started and the server ends
// is told to the player, a construction (1, or 5 for a higher level) and a research (2).
using System.Text.Json.Nodes;
using static GameServer.LenientJson;

namespace GameServer
{
	public partial class Game
	{
		private const int PopupConstructComplete = 1;
		private const int PopupExploreComplete = 2;
		private const int PopupUpgradeComplete = 5;

		private static void SendCompletionPopup (Session session, QueueTimer timer)
		{
			JsonObject entry = timer.Entry;
			switch (timer.Prefix) {
			case "blq":
				int level = Int (entry["l"]);
				var popup = new JsonObject { ["e"] = "pop.add", ["t"] = level > 1 ? PopupUpgradeComplete : PopupConstructComplete, ["bid"] = Int (entry["bid"]) };
				if (level > 1) {
					popup["bl"] = level;
				}

				session.Send (popup);
				break;
			case "rsq":
				session.Send (new JsonObject { ["e"] = "pop.add", ["t"] = PopupExploreComplete, ["rid"] = Int (entry["rid"]), ["l"] = Int (entry["l"]) });
				break;
			}
		}
	}
}
