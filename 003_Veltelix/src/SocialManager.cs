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
		CoreBase.Game.GameStopped += GameStoppedHandler;
	}

	public StateData State { get; private set; }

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
}
