/*
 * Shows the throne battle competition's state text and a countdown. UpdateCompetition runs at
 * creation and on every CompetitionsManager.Changed event. It caches the competition and picks the
 * text and visibility. FrameUpdate then refreshes the timer each frame while the control is
 * visible. Clean removes the handler that CreateControls adds, so a cleaned control is no longer
 * called by the manager.
 */
using EZData;
using Braredex.Vikings.Server.API.Dictionary;

public class EmperorKingdomInfoCompetitionControl : DynamicControl
{
	private CompetitionData _competition;

	private readonly Property<string> _privateTimerProperty = new Property<string>();

	private readonly Property<string> _privateTextProperty = new Property<string>();

	public Property<string> TimerProperty => _privateTimerProperty;

	public string Timer
	{
		get
		{
			return TimerProperty.GetValue();
		}
		set
		{
			TimerProperty.SetValue(value);
		}
	}

	public Property<string> TextProperty => _privateTextProperty;

	public string Text
	{
		get
		{
			return TextProperty.GetValue();
		}
		set
		{
			TextProperty.SetValue(value);
		}
	}

	public EmperorKingdomInfoCompetitionControl()
		: base("Kingdoms/Emperor/EmperorKingdomInfoCompetitionControl")
	{
	}

	public override void Clean()
	{
		base.Clean();
		CoreBase.Game.CompetitionsManager.Changed -= UpdateCompetition;
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		CoreBase.Game.CompetitionsManager.Changed += UpdateCompetition;
		UpdateCompetition();
	}

	private void UpdateCompetition()
	{
		// These defaults hide the control when there is no competition or its status is neither
		// Invisible nor Started.
		string text = string.Empty;
		bool visible = false;
		_competition = CoreBase.Game.CompetitionsManager.ThroneBattleCompetition;
		if (_competition != null)
		{
			switch (_competition.CompetitionStatus)
			{
			case CompetitionStatus.Invisible:
				text = Language.DailyCompetitions_Dialog.CompetitionWillStartIn;
				visible = true;
				break;
			case CompetitionStatus.Started:
				text = Language.EmperorKingdom.BattleOfThrone_GlobalMap;
				visible = true;
				break;
			}
		}
		Text = text;
		Visible = visible;
	}

	protected override void FrameUpdate()
	{
		if (Visible)
		{
			// UpdateCompetition sets Visible true only together with a non-null _competition.
			// Before the start the timer counts down to the start; while the battle is on, it
			// counts down to the finish.
			bool flag = _competition.CompetitionStatus == CompetitionStatus.Invisible;
			Timer = Helper.SecondsToString(flag ? _competition.StartTimer.RemainingTime : _competition.FinishTimer.RemainingTime, " ");
		}
	}
}
