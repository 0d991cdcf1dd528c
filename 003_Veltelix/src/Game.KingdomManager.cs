public partial class Game
{
	public KingdomManager KingdomManager { get; private set; }

	partial void CreateKingdomManager()
	{
		KingdomManager = new KingdomManager();
		KingdomManager.StartCoroutine();
	}
}
