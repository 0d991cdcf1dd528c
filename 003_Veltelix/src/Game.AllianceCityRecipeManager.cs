public partial class Game
{
	public AllianceCityRecipeManager AllianceCityRecipeManager { get; private set; }

	/// <summary>
	/// The manager is created without arguments; nothing from Game is passed here.
	/// </summary>
	partial void CreateAllianceCityRecipeManager()
	{
		AllianceCityRecipeManager = new AllianceCityRecipeManager();
	}
}
