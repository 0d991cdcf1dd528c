public partial class Game
{
	public KingdomManager KingdomManager { get; private set; }

	partial void CreateKingdomManager()
	{
		KingdomManager = new KingdomManager();
		KingdomManager.StartCoroutine();
		// The kingdoms list is loaded once the game has started (a stop clears it).
		GameStarted += () => CoreBase.Server.Kingdom.RequestKingdoms();
	}
}
