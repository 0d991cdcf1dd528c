using Braredex.Vikings.Server.API;
using Data;
using Data.Social;

/// <summary>
/// Keeps which outside accounts the player's game account is linked to.
/// </summary>
public class SocialManager : BaseManager
{
	public SocialManager()
	{
		CoreBase.Server.Social.StateEvent += StateHandler;
		CoreBase.Server.Social.UserEvent += UserHandler;
		CoreBase.Game.GameStopped += GameStoppedHandler;
	}

	public StateData State { get; private set; }

	/// <summary>
	/// The service of a restore asked in the game, whose account the server's answer shows; a
	/// restore from the first-game screen takes the account at once.
	/// </summary>
	public BindingService? RestoreService { get; set; }

	public bool IsFacebookLinked
	{
		get { return State != null && State.IsFacebook; }
	}

	/// <summary>
	/// The name of the outside service, as the player knows it.
	/// </summary>
	public string GetSocialName(BindingService service)
	{
		switch (service)
		{
			case BindingService.Facebook:
				return "Facebook";
			case BindingService.GameCenter:
				return "Game Center";
			case BindingService.GooglePlayGames:
				return "Google Play Games";
			default:
				return service.ToString();
		}
	}

	void GameStoppedHandler()
	{
		State = null;
	}

	void StateHandler(StateData data)
	{
		State = data;
	}

	void UserHandler(Data.Social.UserData data)
	{
		if (RestoreService == null)
			return;
		var panelData = new PanelData();
		panelData.Set("user", data);
		panelData.Set("service", RestoreService.Value);
		RestoreService = null;
		PanelManager.Instance.OpenPanel(typeof(Social.AccountFoundPanel), panelData);
	}
}
