using EZData;

/// <summary>
/// Asks the player to rate the game (PanelData "reason", what the server asked it for): a star
/// click marks one to five stars, Send reports them, closes the dialog and opens the page main.json
/// gives for that many stars.
/// </summary>
public class RateUsDialog : CompactDialog
{
	private readonly Property<int> _privateStarsProperty = new Property<int>();
	private readonly Property<bool> _privateSendEnabledProperty = new Property<bool>();

	public RateUsDialog() : base("EmptyDialogWithShading")
	{
	}

	public Property<int> StarsProperty { get { return _privateStarsProperty; } }

	public int Stars
	{
		get { return StarsProperty.GetValue(); }
		set
		{
			StarsProperty.SetValue(value);
			SendEnabled = value > 0;
		}
	}

	public Property<bool> SendEnabledProperty { get { return _privateSendEnabledProperty; } }

	public bool SendEnabled
	{
		get { return SendEnabledProperty.GetValue(); }
		set { SendEnabledProperty.SetValue(value); }
	}

	public void Star1Click() { Stars = 1; }

	public void Star2Click() { Stars = 2; }

	public void Star3Click() { Stars = 3; }

	public void Star4Click() { Stars = 4; }

	public void Star5Click() { Stars = 5; }

	public void SendClick()
	{
		if (Stars < 1)
			return;
		CoreBase.Server.User.RateUs(Stars, Data.Get<int>("reason"));
		PanelManager.Back();
		string url = RateUsContent.GetUrl(Stars);
		if (!string.IsNullOrEmpty(url))
			UnityEngine.Application.OpenURL(url);
	}

	public void LaterClick()
	{
		PanelManager.Back();
	}
}
