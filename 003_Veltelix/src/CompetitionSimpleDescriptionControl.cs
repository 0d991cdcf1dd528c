using EZData;

/// <summary>
/// The one-line description of a competition that any player takes part in.
/// </summary>
public class CompetitionSimpleDescriptionControl : DynamicControl
{
	private readonly Property<string> _privateTextProperty = new Property<string>();

	public CompetitionSimpleDescriptionControl() : base("Competitions/CompetitionSimpleDescriptionControl")
	{
		Text = Language.DailyCompetitions_Dialog.ThisCompetitionBetweenKingdomsWhichAnyJarl_Text;
	}

	public Property<string> TextProperty { get { return _privateTextProperty; } }
	public string Text { get { return TextProperty.GetValue(); } set { TextProperty.SetValue(value); } }
}
