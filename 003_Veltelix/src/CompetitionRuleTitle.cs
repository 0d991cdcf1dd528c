/*
 * Heading control for a group of competition rules. It binds a text and a subtitle flag to its
 * prefab.
 */
using Braredex.Vikings.Server.API.Dictionary;
using EZData;

/// <summary>
/// The heading of a group of a competition's tasks: in which kingdoms they count.
/// </summary>
public class CompetitionRuleTitle : DynamicControl
{
	private readonly Property<string> _privateTextProperty = new Property<string>();
	private readonly Property<bool> _privateIsSubtitleProperty = new Property<bool>();

	public CompetitionRuleTitle(CompetitionConditionRuleType type, bool isSubtitle) : base("Competitions/CompetitionRuleTitle")
	{
		// The heading shows the condition type's enum name as it stands, with no localization
		// lookup.
		Text = type.ToString();
		// The subtitle flag is exposed as a bound property so that the prefab's bindings can read
		// it.
		IsSubtitle = isSubtitle;
	}

	public Property<string> TextProperty { get { return _privateTextProperty; } }
	public string Text { get { return TextProperty.GetValue(); } set { TextProperty.SetValue(value); } }

	public Property<bool> IsSubtitleProperty { get { return _privateIsSubtitleProperty; } }
	public bool IsSubtitle { get { return IsSubtitleProperty.GetValue(); } set { IsSubtitleProperty.SetValue(value); } }
}
