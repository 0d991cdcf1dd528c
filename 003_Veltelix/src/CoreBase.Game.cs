public partial class CoreBase
{
	public static Game Game { get; private set; }

	partial void CreateGame()
	{
		Game = gameObject.AddComponent<Game>();
		// The managers subscribe to CoreBase.Game, so they are created once it is set.
		Game.CreateManagers();
	}
}
