using EZData;

/// <summary>
/// The list of a competition's tasks with the points each one brings, under a "tasks" and
/// "points" heading.
/// </summary>
public class CompetitionTasksListControl : DynamicControl
{
	private readonly Property<string> _privateTitleProperty = new Property<string>();
	private readonly Property<string> _privatePointsProperty = new Property<string>();

	public CompetitionTasksListControl() : base("Competitions/CompetitionTasksListControl")
	{
		Title = Language.DailyCompetitions_Dialog.Tasks;
		Points = Language.DailyCompetitions_Dialog.Points;
	}

	public Property<string> TitleProperty { get { return _privateTitleProperty; } }
	public string Title { get { return TitleProperty.GetValue(); } set { TitleProperty.SetValue(value); } }

	public Property<string> PointsProperty { get { return _privatePointsProperty; } }
	public string Points { get { return PointsProperty.GetValue(); } set { PointsProperty.SetValue(value); } }
}
