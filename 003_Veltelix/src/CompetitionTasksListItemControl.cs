/*
 * One row of a competition's task list. It binds the localized task name and its point value as
 * text.
 */
using Braredex.Vikings.Server.API.Dictionary;
using EZData;

/// <summary>
/// One task of a competition and the points it brings.
/// </summary>
public class CompetitionTasksListItemControl : DynamicControl
{
	private readonly Property<string> _privateTaskProperty = new Property<string>();
	private readonly Property<string> _privatePointsProperty = new Property<string>();

	public CompetitionTasksListItemControl(CompetitionRuleType type, double value) : base("Competitions/CompetitionTasksListItemControl")
	{
		// Both texts are fixed at construction, and the control keeps no reference to the rule
		// type or the value.
		Task = LanguageHelper.GetCompetitionRuleType(type);
		// The points are formatted once here with the helper's digit separators, so a changed
		// value needs a new control.
		Points = Helper.FormatNumberWithSeparator(value);
	}

	public Property<string> TaskProperty { get { return _privateTaskProperty; } }
	public string Task { get { return TaskProperty.GetValue(); } set { TaskProperty.SetValue(value); } }

	public Property<string> PointsProperty { get { return _privatePointsProperty; } }
	public string Points { get { return PointsProperty.GetValue(); } set { PointsProperty.SetValue(value); } }
}
