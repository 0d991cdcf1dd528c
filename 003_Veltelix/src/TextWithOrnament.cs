using EZData;

/// <summary>
/// A text between two ornaments; the colour is an NGUI colour tag put before the text.
/// </summary>
public class TextWithOrnament : DynamicControl
{
	private readonly Property<string> _privateTextProperty = new Property<string>();
	private readonly string _color;

	public TextWithOrnament(string text, string color = null, string prefabName = "Common/TextWithOrnament") : base(prefabName)
	{
		_color = color ?? string.Empty;
		UpdateText(text);
	}

	public Property<string> TextProperty
	{
		get { return _privateTextProperty; }
	}

	public string Text
	{
		get { return TextProperty.GetValue(); }
		set { TextProperty.SetValue(value); }
	}

	public void UpdateText(string text)
	{
		Text = _color + text;
	}
}
