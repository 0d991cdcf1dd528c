using EZData;

/// <summary>
/// The text field under a chat room; player names picked from the messages are appended to it.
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
}
