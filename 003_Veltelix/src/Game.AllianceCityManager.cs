public partial class Game
{
	public AllianceCityManager AllianceCityManager { get; private set; }

	partial void CreateAllianceCityManager()
	{
		// Each call builds a new manager and drops the one held before.
		AllianceCityManager = new AllianceCityManager();
	}
}
