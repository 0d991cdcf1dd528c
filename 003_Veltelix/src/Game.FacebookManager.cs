public partial class Game
{
	public FacebookManager FacebookManager { get; private set; }

	/// <summary>
	/// CreateManagers creates this manager last, just before it sets IsReady.
	/// </summary>
	partial void CreateFacebookManager()
	{
		FacebookManager = new FacebookManager();
	}
}
