public partial class Game
{
	public BlacklistManager BlacklistManager { get; private set; }

	/// <summary>
	/// A repeated call swaps in a new, separate manager instance.
	/// </summary>
	partial void CreateBlacklistManager()
	{
		BlacklistManager = new BlacklistManager();
	}
}
