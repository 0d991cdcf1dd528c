/// <summary>
/// Shows a competition countdown header. Name depends on status: Started picks the will-start-in
/// text, Finalization picks the ends-in text, and any other status leaves Name as it was.
/// UpdateName reads the status directly, so the data must not be null at CreateControls or
/// UpdateCompetitionData. On each frame the user's current entry is looked up by TimerId, and its
/// remaining seconds are written to TimeValue with a space separator. If the data, user,
/// competitions or entry are missing, the last shown value stays.
/// </summary>
public class CompetitionChatHeader : DynamicControl
{
	private CompetitionData _competitionData;

	private readonly EZData.Property<string> _privateNameProperty = new EZData.Property<string>();

	private readonly EZData.Property<string> _privateTimeValueProperty = new EZData.Property<string>();

	public EZData.Property<string> NameProperty
	{
		get
		{
			return _privateNameProperty;
		}
	}

	public string Name
	{
		get
		{
			return NameProperty.GetValue();
		}
		set
		{
			NameProperty.SetValue(value);
		}
	}

	public EZData.Property<string> TimeValueProperty
	{
		get
		{
			return _privateTimeValueProperty;
		}
	}

	public string TimeValue
	{
		get
		{
			return TimeValueProperty.GetValue();
		}
		set
		{
			TimeValueProperty.SetValue(value);
		}
	}

	public CompetitionChatHeader(CompetitionData competitionData)
		: base("ChatPanel/CompetitionChatHeader")
	{
		_competitionData = competitionData;
	}

	public void UpdateCompetitionData(CompetitionData competitionData)
	{
		_competitionData = competitionData;
		UpdateName();
	}

	private void UpdateName()
	{
		if (_competitionData.CompetitionStatus == Braredex.Vikings.Server.API.Dictionary.CompetitionStatus.Started)
		{
			Name = Language.DailyCompetitions_Dialog.CompetitionWillStartIn;
		}
		else if (_competitionData.CompetitionStatus == Braredex.Vikings.Server.API.Dictionary.CompetitionStatus.Finalization)
		{
			Name = Language.KingdomsWar.CompetitionEndsIn;
		}
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		UpdateName();
	}

	protected override void FrameUpdate()
	{
		base.FrameUpdate();
		if (_competitionData == null || CoreBase.Game.User == null || CoreBase.Game.User.Competitions == null || !CoreBase.Game.User.Competitions.ContainsKey(_competitionData.TimerId))
		{
			return;
		}
		CompetitionData competitionData = CoreBase.Game.User.Competitions[_competitionData.TimerId];
		if (competitionData != null)
		{
			TimeValue = Helper.SecondsToString(competitionData.RemainingTime, " ");
		}
	}
}
