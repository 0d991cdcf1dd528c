/*
 * Shows, as formatted text, the points each kingdom of a pair scored in one stage of a
 * competition. UpdateStage turns a position in the competition's stage list into that stage's id
 * and asks the pair's two point stores for their points under it. Both formatted results go into
 * bound string properties that the view reads.
 */
using Data;
using EZData;

/// <summary>
/// The points both kingdoms of a war scored in the stage chosen in the stages block.
/// </summary>
public class KingdomsCompetitionStagePointsBlock : DynamicControl
{
	private readonly CompetitionData _competition;
	private readonly ICompetitionKingdomsPair _pair;
	private readonly Property<string> _privateKingdom1PointsProperty = new Property<string>();
	private readonly Property<string> _privateKingdom2PointsProperty = new Property<string>();

	public KingdomsCompetitionStagePointsBlock(CompetitionData competition, ICompetitionKingdomsPair pair) : base("Competitions/Kingdom/Stages/KingdomsCompetitionStagePointsBlock")
	{
		_competition = competition;
		_pair = pair;
	}

	public Property<string> Kingdom1PointsProperty { get { return _privateKingdom1PointsProperty; } }
	public string Kingdom1Points { get { return Kingdom1PointsProperty.GetValue(); } set { Kingdom1PointsProperty.SetValue(value); } }

	public Property<string> Kingdom2PointsProperty { get { return _privateKingdom2PointsProperty; } }
	public string Kingdom2Points { get { return Kingdom2PointsProperty.GetValue(); } set { Kingdom2PointsProperty.SetValue(value); } }

	public void UpdateStage(int stageIndex, CompetitionStageState state)
	{
		// A position outside the stage list, such as -1 or Count, returns at once and leaves the
		// points shown before in place.
		if (stageIndex < 0 || stageIndex >= _competition.StageInfo.Count)
		{
			return;
		}
		// Points are kept per stage id, not per list position, so the position is mapped to the id
		// first.
		int stageId = _competition.StageInfo[stageIndex].StageId;
		Kingdom1Points = Helper.FormatNumberWithSeparator(_pair.Kingdom1StagePoints.GetPoints(stageId));
		Kingdom2Points = Helper.FormatNumberWithSeparator(_pair.Kingdom2StagePoints.GetPoints(stageId));
	}
}
