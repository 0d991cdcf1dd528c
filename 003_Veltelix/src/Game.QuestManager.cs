public partial class Game
{
	/// <summary>
	/// CreateManagers creates this after the news manager and before the popup manager.
	/// </summary>
	public QuestManager QuestManager { get; private set; }

	partial void CreateQuestManager()
	{
		QuestManager = new QuestManager();
	}
}
