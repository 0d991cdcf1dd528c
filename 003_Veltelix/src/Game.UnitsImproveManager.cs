public partial class Game
{
	/// <summary>
	/// CreateManagers creates this right after the units manager and before the kingdom manager.
	/// </summary>
	public UnitsImproveManager UnitsImproveManager { get; private set; }

	partial void CreateUnitsImproveManager()
	{
		UnitsImproveManager = new UnitsImproveManager();
	}
}
