public partial class Game
{
	public Assets.Scripts.Managers.DailyBonusManager DailyBonusManager { get; private set; }

	partial void CreateDailyBonusManager()
	{
		DailyBonusManager = new Assets.Scripts.Managers.DailyBonusManager();
	}
}
