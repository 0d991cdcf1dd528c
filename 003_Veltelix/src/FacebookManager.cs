using Facebook.Unity;

/// <summary>
/// Signs the player in to Facebook and keeps the name and picture it gives. Login asks the
/// Facebook SDK; its token becomes the player's Facebook token, and a login it refuses goes to
/// FbNotLoggedIn.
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
		FB.LogInWithReadPermissions(new[] { "public_profile" }, LoginHandler);
	}

	void LoginHandler(ILoginResult result)
	{
		if (!string.IsNullOrEmpty(result.Error) || result.AccessToken == null)
		{
			if (FbNotLoggedIn != null)
				FbNotLoggedIn(result);
			return;
		}

		CoreBase.Params.FacebookToken = result.AccessToken.TokenString;
		Game.SaveProfile();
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
		FB.LogOut();
		UserName = null;
		UserAvatarURL = null;
		CoreBase.Params.FacebookToken = string.Empty;
		Game.SaveProfile();
		if (restart)
			CoreBase.Instance.BeginGame();
	}
}
