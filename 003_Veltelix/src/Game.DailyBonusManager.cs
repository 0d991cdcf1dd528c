public partial class Game
{
	public DailyBonusManager DailyBonusManager { get; private set; }

	/// <summary>
	/// A second call would drop the current manager for a new one.
	/// </summary>
	partial void CreateDailyBonusManager()
	{
		DailyBonusManager = new DailyBonusManager();
	}
}
