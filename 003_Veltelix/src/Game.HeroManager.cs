public partial class Game
{
	/// <summary>
	/// Set by CreateHeroManager, which CreateManagers calls between the item and march managers.
	/// </summary>
	public HeroManager HeroManager { get; private set; }

	partial void CreateHeroManager()
	{
		HeroManager = new HeroManager();
	}
}
