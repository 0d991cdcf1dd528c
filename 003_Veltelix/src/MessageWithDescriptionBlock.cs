using EZData;

/// <summary>
/// A message in place of an empty list, with a line of description under it.
/// </summary>
public class MessageWithDescriptionBlock : MessageBlock
{
	private readonly Property<string> _privateDescriptionProperty = new Property<string>();

	public MessageWithDescriptionBlock(string text, string description, string prefabName = null)
		: base(text, string.IsNullOrEmpty(prefabName) ? "Blocks/MessageWithDescriptionBlock" : prefabName)
	{
		Description = description;
	}

	public Property<string> DescriptionProperty { get { return _privateDescriptionProperty; } }
	public string Description
	{
		get { return DescriptionProperty.GetValue(); }
		set { DescriptionProperty.SetValue(value); }
	}
}
