using EZData;

/// <summary>
/// The text at the top of a command center tab (forces in the city, marches, garrisons).
/// </summary>
public class CommandCenterTabDescriptionControl : DynamicControl
{
	public enum Sections
	{
		Units,
		Marches,
		Garrisons,
	}

	private readonly Property<string> _privateTextProperty = new Property<string>();

	public CommandCenterTabDescriptionControl(string text, Sections section) : base("BuildingsPanel/CommandCenter/TabDescriptionControl")
	{
		Text = text;
		Section = section;
	}

	public Sections Section { get; private set; }

	public Property<string> TextProperty { get { return _privateTextProperty; } }
	public string Text { get { return TextProperty.GetValue(); } set { TextProperty.SetValue(value); } }
}
