using EZData;

/// <summary>
/// A line of text in place of a list that has nothing to show (no items, no quests…).
/// </summary>
public class MessageBlock : DynamicControl
{
    private readonly Property<string> _privateTextProperty = new Property<string>();

    public MessageBlock(string text, string prefabName = null) : base(string.IsNullOrEmpty(prefabName) ? "Blocks/MessageBlock" : prefabName)
    {
        Text = text;
    }

    public Property<string> TextProperty { get { return _privateTextProperty; } }
    public string Text
    {
        get { return TextProperty.GetValue(); }
        set { TextProperty.SetValue(value); }
    }
}
