public partial class Game
{
	public AllianceResearchManager AllianceResearchManager { get; private set; }

	partial void CreateAllianceResearchManager()
	{
		// Runs fresh each time; a second call replaces the earlier manager.
		AllianceResearchManager = new AllianceResearchManager();
	}
}
