public partial class Game
{
	/// <summary>
	/// Set by CreateUnitsManager, which CreateManagers calls after the city manager.
	/// </summary>
	public UnitsManager UnitsManager { get; private set; }

	partial void CreateUnitsManager()
	{
		UnitsManager = new UnitsManager();
	}
}
