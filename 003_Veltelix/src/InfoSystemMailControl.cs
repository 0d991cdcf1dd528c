using EZData;

/// <summary>
/// The text block of a system mail: the message of its sub type, and the sender's comment in the
/// prefabs that show one.
/// </summary>
public class InfoSystemMailControl : SystemCommonBlock
{
	private readonly Property<string> _privateInfoProperty = new Property<string>();
	private readonly Property<string> _privateCommentProperty = new Property<string>();

	public InfoSystemMailControl(string prefabName = null) : base(string.IsNullOrEmpty(prefabName) ? "InfoBlock" : prefabName)
	{
	}

	public Property<string> InfoProperty { get { return _privateInfoProperty; } }

	public string Info
	{
		get { return InfoProperty.GetValue(); }
		set { InfoProperty.SetValue(value); }
	}

	public Property<string> CommentProperty { get { return _privateCommentProperty; } }

	public string Comment
	{
		get { return CommentProperty.GetValue(); }
		set { CommentProperty.SetValue(value); }
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		Info = " [dca563]" + Language.Types_Of_System_Messages.Message[(int)System.SubType] + "[-] ";
		Comment = GetComment();
	}

	/// <summary>
	/// The sender's comment, the "m" of the mail's JSON message.
	/// </summary>
	protected virtual string GetComment()
	{
		return System.MessageText;
	}
}
