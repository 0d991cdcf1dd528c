public partial class Game
{
	public KingdomManager KingdomManager { get; private set; }

	partial void CreateKingdomManager()
	{
		KingdomManager = new KingdomManager();
		KingdomManager.StartCoroutine();
		// The kingdoms list is loaded once the game has started (a stop clears it).
		GameStarted += () => CoreBase.Server.Kingdom.RequestKingdoms();
		// A stopped game's map is asked of the server anew, as the next game's sectors.
		GameStopped += () =>
		{
			if (IsFast)
				return;
			KingdomManager.ClearCache();
			if (KingdomView_v2.Instance)
				KingdomView_v2.Instance.ClearBlocks();
		};
	}
}
