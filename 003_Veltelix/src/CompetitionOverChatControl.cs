/// <summary>
/// Shows a competition-over notice in chat with three bindable texts. CreateControls sets Name to
/// the ended-at text and OverValue to the no-more-messages text. TimeValue gets the finish time as
/// "HH:mm dd/MM/yy" only when the competition is Finished, and is otherwise empty.
/// UpdateCompetitionData only stores the new data, so the texts keep their old values until
/// CreateControls runs again.
/// </summary>
public class CompetitionOverChatControl : DynamicControl
{
	private CompetitionData _competitionData;

	private readonly EZData.Property<string> _privateNameProperty = new EZData.Property<string>();

	private readonly EZData.Property<string> _privateTimeValueProperty = new EZData.Property<string>();

	private readonly EZData.Property<string> _privateOverValueProperty = new EZData.Property<string>();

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

	public EZData.Property<string> OverValueProperty
	{
		get
		{
			return _privateOverValueProperty;
		}
	}

	public string OverValue
	{
		get
		{
			return OverValueProperty.GetValue();
		}
		set
		{
			OverValueProperty.SetValue(value);
		}
	}

	public CompetitionOverChatControl(CompetitionData competitionData)
		: base("ChatPanel/CompetitionOverChatControl")
	{
		_competitionData = competitionData;
	}

	public void UpdateCompetitionData(CompetitionData competitionData)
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
		Name = Language.KingdomsWar.CompetitionEndedAt;
		OverValue = Language.KingdomsWar.YouCantLongerSendMessagesChat;
	}
}
