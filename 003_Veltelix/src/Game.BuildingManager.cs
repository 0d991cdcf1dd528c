public partial class Game
{
	public BuildingManager BuildingManager { get; private set; }

	partial void CreateBuildingManager()
	{
		// The body here makes the partial method's calls in Game take effect.
		BuildingManager = new BuildingManager();
	}
}
