public partial class Game
{
	public ChatManager ChatManager { get; private set; }

	/// <summary>
	/// Built without arguments, so the manager gets no Game reference here.
	/// </summary>
	partial void CreateChatManager()
	{
		ChatManager = new ChatManager();
	}
}
