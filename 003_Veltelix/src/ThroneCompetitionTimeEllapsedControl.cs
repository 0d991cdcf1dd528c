/*
 * Shows the throne battle competition's remaining time, refreshed each second from the
 * competitions manager.
 */
using EZData;

/// <summary>
/// The time left of the throne battle.
/// </summary>
public class ThroneCompetitionTimeEllapsedControl : DynamicControl
{
	private readonly Property<string> _privateTimeProperty = new Property<string>();

	public ThroneCompetitionTimeEllapsedControl() : base("World/Throne/ThroneCompetitionTimeEllapsedControl")
	{
	}

	public Property<string> TimeProperty { get { return _privateTimeProperty; } }
	public string Time { get { return TimeProperty.GetValue(); } set { TimeProperty.SetValue(value); } }

	protected override void CreateControls()
	{
		base.CreateControls();
		// Filled once at creation so the time shows before the first per-second tick.
		PerSecondUpdate();
	}

	protected override void PerSecondUpdate()
	{
		base.PerSecondUpdate();
		var competition = CoreBase.Game.CompetitionsManager.ThroneBattleCompetition;
		// With no competition, or no time left (0 or below), the text is cleared rather than
		// showing zero.
		Time = competition != null && competition.RemainingTime > 0 ? competition.RemainingTime.SecondsToString() : string.Empty;
	}
}
