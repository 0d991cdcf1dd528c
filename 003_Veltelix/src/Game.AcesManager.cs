public partial class Game
{
	public AcesManager AcesManager { get; private set; }

	/// <summary>
	/// Partial method with a body here, so its calls in Game are kept.
	/// </summary>
	partial void CreateAcesManager()
	{
		AcesManager = new AcesManager();
	}
}
