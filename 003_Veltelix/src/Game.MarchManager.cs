public partial class Game
{
	/// <summary>
	/// CreateManagers builds this after the hero manager and before the enemy manager.
	/// </summary>
	public MarchManager MarchManager { get; private set; }

	partial void CreateMarchManager()
	{
		MarchManager = new MarchManager();
	}
}
