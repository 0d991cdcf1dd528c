using EZData;

/// <summary>
/// The name of the league shown above its rating.
/// </summary>
public class CompetitionLeagueTitleControl : DynamicControl
{
	private readonly Property<string> _privateTextProperty = new Property<string>();

	public CompetitionLeagueTitleControl() : base("Competitions/CompetitionLeagueTitleControl")
	{
	}

	public Property<string> TextProperty { get { return _privateTextProperty; } }
	public string Text { get { return TextProperty.GetValue(); } set { TextProperty.SetValue(value); } }
}
