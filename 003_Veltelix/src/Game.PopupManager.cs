public partial class Game
{
	/// <summary>
	/// Set by CreatePopupManager, which CreateManagers calls after the quest manager.
	/// </summary>
	public PopupManager PopupManager { get; private set; }

	partial void CreatePopupManager()
	{
		PopupManager = new PopupManager();
	}
}
