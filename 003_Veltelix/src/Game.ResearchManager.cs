public partial class Game
{
	/// <summary>
	/// Set by CreateResearchManager, which CreateManagers calls right after the building manager.
	/// </summary>
	public ResearchManager ResearchManager { get; private set; }

	partial void CreateResearchManager()
	{
		ResearchManager = new ResearchManager();
	}
}
