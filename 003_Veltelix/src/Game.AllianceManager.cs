public partial class Game
{
	/// <summary>
	/// Readable from anywhere, but the private setter leaves assignment to Game.
	/// </summary>
	public AllianceManager AllianceManager { get; private set; }

	partial void CreateAllianceManager()
	{
		AllianceManager = new AllianceManager();
	}
}
