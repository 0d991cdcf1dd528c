public partial class Game
{
	/// <summary>
	/// Set by CreateMailManager, which CreateManagers calls after the task manager.
	/// </summary>
	public MailManager MailManager { get; private set; }

	partial void CreateMailManager()
	{
		MailManager = new MailManager();
	}
}
