public partial class Game
{
	public AllianceCityBuildingManager AllianceCityBuildingManager { get; private set; }

	/// <summary>
	/// Has an implementation, so calls from Game's other parts get compiled in.
	/// </summary>
	partial void CreateAllianceCityBuildingManager()
	{
		AllianceCityBuildingManager = new AllianceCityBuildingManager();
	}
}
