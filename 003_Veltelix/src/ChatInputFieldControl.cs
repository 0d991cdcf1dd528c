using EZData;

/// <summary>
/// The text field under a chat room; player names picked from the messages are appended to it, and
/// Send sends the text to the room.
/// </summary>
public class ChatInputFieldControl : DynamicControl
{
	private readonly Property<string> _privateCurrentTextProperty = new Property<string>();

	public ChatInputFieldControl() : base("ChatPanel/ChatInputField")
	{
	}

	public Property<string> CurrentTextProperty { get { return _privateCurrentTextProperty; } }

	public string CurrentText
	{
		get { return CurrentTextProperty.GetValue(); }
		set { CurrentTextProperty.SetValue(value); }
	}

	/// <summary>
	/// The room of the tab the field is under.
	/// </summary>
	public Braredex.Vikings.Server.API.ChatRoomType RoomType { get; set; }

	public void SendClick()
	{
		// Null or empty text is not sent.
		if (string.IsNullOrEmpty(CurrentText))
		{
			return;
		}

		CoreBase.Server.Chat.SendMessage(RoomType, CurrentText);
		CurrentText = string.Empty;
	}
}
