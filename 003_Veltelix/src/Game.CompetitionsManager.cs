public partial class Game
{
	public CompetitionsManager CompetitionsManager { get; private set; }

	/// <summary>
	/// Each run replaces the manager, discarding the earlier instance.
	/// </summary>
	partial void CreateCompetitionsManager()
	{
		CompetitionsManager = new CompetitionsManager();
	}
}
