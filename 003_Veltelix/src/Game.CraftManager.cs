public partial class Game
{
	/// <summary>
	/// Readable by all; only Game's own code can assign it.
	/// </summary>
	public CraftManager CraftManager { get; private set; }

	partial void CreateCraftManager()
	{
		CraftManager = new CraftManager();
	}
}
