/// <summary>
/// Provides all the logic for the enemy players mailcontrol.
/// </summary>
public class EnemyPlayerMailControl : DynamicControl
{
	/// <summary>
	/// The player whose details are shown; SendMessageHandler sends to this player's user id.
	/// </summary>
	public Data.UserStatistic UserStatistic;

	/// <summary>
	/// Stays null until CreateControls runs, which is why Clean and BookmarkSelectedHandler check
	/// for null first.
	/// </summary>
	private MailInputFieldControl _input;

	public EnemyPlayerMailControl(Data.UserStatistic userStatistic)
		: base("EmptyControlWithBackground")
	{
		UserStatistic = userStatistic;

		// This subscription is made in the constructor, not in CreateControls, and Clean removes
		// it so the mail manager stops calling into a cleaned control.
		CoreBase.Game.MailManager.BookmarkSelected += BookmarkSelectedHandler;
	}

	public override void Clean()
	{
		if(_input != null)
		{
			// Detaches the two handlers that CreateControls attached to the input.
			_input.AddMarkClicked -= AddMarkKlickedHandler;
			_input.Clicked -= SendMessageHandler;
		}
		
		CoreBase.Game.MailManager.BookmarkSelected -= BookmarkSelectedHandler;
		base.Clean();
	}

	protected override void CreateControls()
	{
		// Base stuff
		base.CreateControls();
		IsFlexibleWidth = IsFlexibleHeight = true;

		// Setup control
		AddTopBorder();
		AddChild(IoCSetup.Resolve<PrivateMailMessageList>());

		// Setup input
		_input = IoCSetup.Resolve<MailInputFieldControl>();
		AddChild(_input);
		_input.AddMarkClicked += AddMarkKlickedHandler;
		_input.Clicked += SendMessageHandler;
	}

	private void SendMessageHandler(string v)
	{
		// Null or empty text sends nothing.
		if (string.IsNullOrEmpty(v))
		{
			return;
		}

		CoreBase.Server.Mail.SendMessage(UserStatistic.User.Id, "", v);
	}

	private void AddMarkKlickedHandler()
	{
		// A bookmark picked in that panel comes back through the BookmarkSelected event into
		// BookmarkSelectedHandler.
		PanelManager.OpenBookmarksPanel(true);
	}

	/// <summary>
	/// Adds the top border to the message list.
	/// </summary>
	protected virtual void AddTopBorder()
	{
		AddChild(new VBottomBorderSpacingControl(3));
	}

	void BookmarkSelectedHandler(Point bookmarkPosition)
	{
		if(_input != null)
		{
			// Inserts the selected bookmark position into the input field.
			_input.AddMark(bookmarkPosition);
		}
	}
}
