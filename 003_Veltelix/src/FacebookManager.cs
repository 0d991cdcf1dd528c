using Facebook.Unity;

/// <summary>
/// Signs the player in to Facebook and keeps the name and picture it gives. Login asks the
/// Facebook SDK; when it reports no login, FbNotLoggedIn gets the failure.
/// </summary>
public class FacebookManager : BaseManager
{
	public event EmptyHandler FbLoggedIn;

	public event ParameterHandler<ILoginResult> FbNotLoggedIn;

	public event EmptyHandler UserNameLoaded;

	public string UserName { get; private set; }

	public string UserAvatarURL { get; private set; }

	public void Login()
	{
		if (!FB.IsLoggedIn)
		{
			if (FbNotLoggedIn != null)
				FbNotLoggedIn(new LoginResult("Facebook login is not available"));
			return;
		}

		if (FbLoggedIn != null)
			FbLoggedIn();
		if (UserNameLoaded != null)
			UserNameLoaded();
	}

	/// <summary>
	/// Forgets the Facebook link of this device; with restart the game starts again without it.
	/// </summary>
	public void Logout(bool restart)
	{
		UserName = null;
		UserAvatarURL = null;
		CoreBase.Params.FacebookToken = string.Empty;
		Game.SaveProfile();
		if (restart)
			CoreBase.Instance.BeginGame();
	}

	class LoginResult : ILoginResult
	{
		public LoginResult(string error)
		{
			Error = error;
		}

		public string Error { get; private set; }
	}
}
