/// <summary>
/// Shows a completed-competition header, exposing Name and TimeValue as bindable properties.
/// CreateControls sets Name to the completed text once. TimeValue gets the finish time as "HH:mm
/// dd/MM/yy" only when the competition given at construction is Finished. It stays empty for a null
/// or unfinished competition. Nothing recomputes these values later.
/// </summary>
public class CompetitionChatEndHeader : DynamicControl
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

	public CompetitionChatEndHeader(CompetitionData competitionData)
		: base("ChatPanel/CompetitionChatHeaderWithoutTime")
	{
		_competitionData = competitionData;
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		if (_competitionData != null && _competitionData.CompetitionStatus == Braredex.Vikings.Server.API.Dictionary.CompetitionStatus.Finished)
		{
			TimeValue = string.Format("{0:HH}:{0:mm} {0:dd}/{0:MM}/{0:yy}", _competitionData.FinishTime);
		}
		else
		{
			TimeValue = string.Empty;
		}
		Name = Language.DailyCompetitions_Dialog.CompetitionCompleted;
	}
}
