public partial class Game
{
	/// <summary>
	/// Set by CreateTaskManager, which CreateManagers calls after the craft manager.
	/// </summary>
	public TaskManager TaskManager { get; private set; }

	partial void CreateTaskManager()
	{
		TaskManager = new TaskManager();
	}
}
