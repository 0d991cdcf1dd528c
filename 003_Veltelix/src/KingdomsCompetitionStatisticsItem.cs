/*
 * One row of the war statistics: a rule type with the points of the player's side and of the other
 * side. The constructor turns the rule type into its localized name and formats both totals with
 * separators, storing all three as strings in bound properties the view reads. The setters stay
 * public, so the row can be refilled without being rebuilt.
 */
using Braredex.Vikings.Server.API.Dictionary;
using EZData;

/// <summary>
/// One task of a war between kingdoms or clans with the points each side scored in it.
/// </summary>
public class KingdomsCompetitionStatisticsItem : DynamicControl
{
	private readonly Property<string> _privateTaskProperty = new Property<string>();
	private readonly Property<string> _privateOwnPointsProperty = new Property<string>();
	private readonly Property<string> _privateEnemyPointsProperty = new Property<string>();

	public KingdomsCompetitionStatisticsItem(CompetitionRuleType type, double ownPoints, double enemyPoints) : base("Competitions/Kingdom/KingdomsCompetitionStatisticsItem")
	{
		// The shown task name comes from the rule type through the language helper, not from a
		// stored text.
		Task = LanguageHelper.GetCompetitionRuleType(type);
		OwnPoints = Helper.FormatNumberWithSeparator(ownPoints);
		EnemyPoints = Helper.FormatNumberWithSeparator(enemyPoints);
	}

	public Property<string> TaskProperty { get { return _privateTaskProperty; } }
	public string Task { get { return TaskProperty.GetValue(); } set { TaskProperty.SetValue(value); } }

	public Property<string> OwnPointsProperty { get { return _privateOwnPointsProperty; } }
	public string OwnPoints { get { return OwnPointsProperty.GetValue(); } set { OwnPointsProperty.SetValue(value); } }

	public Property<string> EnemyPointsProperty { get { return _privateEnemyPointsProperty; } }
	public string EnemyPoints { get { return EnemyPointsProperty.GetValue(); } set { EnemyPointsProperty.SetValue(value); } }
}
