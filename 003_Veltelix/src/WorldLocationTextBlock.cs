using EZData;

/// <summary>
/// A line of text in a world location's dialog, or a row of a list that can be pressed.
/// </summary>
public class WorldLocationTextBlock : DialogControl
{
	private readonly Property<string> _privateTextProperty = new Property<string>();

	public WorldLocationTextBlock(string text, string prefabName = "World/WorldLocationTextBlock") : base(prefabName)
	{
		Text = text;
	}

	public Property<string> TextProperty { get { return _privateTextProperty; } }
	public string Text { get { return TextProperty.GetValue(); } set { TextProperty.SetValue(value); } }

	/// <summary>
	/// Raised when the text is pressed (a row of a list).
	/// </summary>
	public event EmptyHandler Clicked;

	public void Click()
	{
		if (Clicked != null)
		{
			Clicked();
		}
	}
}
