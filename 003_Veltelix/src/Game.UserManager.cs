public partial class Game
{
	/// <summary>
	/// CreateManagers creates this manager first, right after SubscribeServer hooks the server
	/// events.
	/// </summary>
	public UserManager UserManager { get; private set; }

	partial void CreateUserManager()
	{
		UserManager = new UserManager();
	}
}
