public partial class Game
{
	/// <summary>
	/// Set once by CreateEnemyManager, which CreateManagers calls right after CreateMarchManager.
	/// </summary>
	public EnemyManager EnemyManager { get; private set; }

	partial void CreateEnemyManager()
	{
		EnemyManager = new EnemyManager();
	}
}
