using Data;
using EZData;

/// <summary>
/// The stages of a war between kingdoms as tabs, each marked as not started, going on, won or
/// lost by the player's kingdom; choosing one raises UpdateStage with its index and state.
/// </summary>
public class KingdomsCompetitionStagesBlock : DynamicControl
{
	private readonly CompetitionData _competition;
	private readonly ICompetitionKingdomsPair _pair;
	private int _selectedIndex = -1;
	private readonly Property<int> _privateSelectedIndexProperty = new Property<int>();
	private readonly Property<string> _privateStatesProperty = new Property<string>();

	public event Parameter2Handler<int, CompetitionStageState> UpdateStage;

	public KingdomsCompetitionStagesBlock(CompetitionData competition, ICompetitionKingdomsPair pair) : base("Competitions/Kingdom/Stages/KingdomsCompetitionStagesBlock")
	{
		_competition = competition;
		_pair = pair;
	}

	public Property<int> SelectedIndexProperty { get { return _privateSelectedIndexProperty; } }
	public int SelectedIndex { get { return SelectedIndexProperty.GetValue(); } set { SelectedIndexProperty.SetValue(value); } }

	/// <summary>
	/// The states of the stages, one letter each: N not started, S started, W won, L lost.
	/// </summary>
	public Property<string> StatesProperty { get { return _privateStatesProperty; } }
	public string States { get { return StatesProperty.GetValue(); } set { StatesProperty.SetValue(value); } }

	public int StagesCount
	{
		get { return _competition.StageInfo.Count; }
	}

	/// <summary>
	/// Shows the stage going on (or the last one) and tells the listeners.
	/// </summary>
	public void UpdateView()
	{
		var states = new char[StagesCount];
		int current = StagesCount - 1;
		for (int i = StagesCount - 1; i >= 0; i--)
		{
			var state = GetStageState(i);
			states[i] = state.ToString()[0];
			if (state == CompetitionStageState.Started)
			{
				current = i;
			}
		}
		States = new string(states);
		SelectStage(_selectedIndex >= 0 ? _selectedIndex : current);
	}

	public void SelectStage(int index)
	{
		if (index < 0 || index >= StagesCount)
		{
			return;
		}
		_selectedIndex = index;
		SelectedIndex = index;
		if (UpdateStage != null)
		{
			UpdateStage(index, GetStageState(index));
		}
	}

	/// <summary>
	/// A stage not begun, going on, or over and won or lost by the player's kingdom on points.
	/// </summary>
	public CompetitionStageState GetStageState(int index)
	{
		CompetitionStageInfoData stage = _competition.StageInfo[index];
		if (stage.StageId == _competition.CurrentStageId && stage.RemainingTime > 0)
		{
			return CompetitionStageState.Started;
		}
		if (stage.StageId > _competition.CurrentStageId)
		{
			return CompetitionStageState.NotStarted;
		}
		int ownKingdom = CoreBase.Game.User.CurrentCity.KingdomId;
		bool first = _pair.KingdomId1 == ownKingdom;
		double own = first ? _pair.Kingdom1StagePoints.GetPoints(stage.StageId) : _pair.Kingdom2StagePoints.GetPoints(stage.StageId);
		double other = first ? _pair.Kingdom2StagePoints.GetPoints(stage.StageId) : _pair.Kingdom1StagePoints.GetPoints(stage.StageId);
		return own > other ? CompetitionStageState.Win : CompetitionStageState.Lose;
	}
}
