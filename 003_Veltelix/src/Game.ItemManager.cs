public partial class Game
{
	/// <summary>
	/// CreateManagers calls CreateItemManager after the research manager and before the hero
	/// manager.
	/// </summary>
	public ItemManager ItemManager { get; private set; }

	partial void CreateItemManager()
	{
		ItemManager = new ItemManager();
	}
}
