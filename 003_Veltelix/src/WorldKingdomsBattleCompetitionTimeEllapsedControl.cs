/// <summary>
/// Shows the kingdom battle competition's status with a countdown. UpdateView looks the competition
/// up in the user's competitions, sets the labels and the timer flag from its status, and asks the
/// panel to lay itself out again. UpdateView runs on creation and on each
/// CompetitionsManager.UpdateStatus event until Clean detaches the handler. FrameUpdate refreshes
/// TimeValue every frame from the cached _competitionData.
/// </summary>
public class WorldKingdomsBattleCompetitionTimeEllapsedControl : DynamicControl
{
	protected CompetitionData _competitionData;
	private readonly EZData.Property<string> _privateTextProperty = new EZData.Property<string>();
	private readonly EZData.Property<string> _privateTimeValueProperty = new EZData.Property<string>();
	private readonly EZData.Property<bool> _privateTimerEnabledProperty = new EZData.Property<bool>();
	private readonly EZData.Property<string> _privateCaptionProperty = new EZData.Property<string>();
	public WorldKingdomsBattleCompetitionTimeEllapsedControl() : base("World/KingdomsBattle/WorldKingdomsBattleCompetitionTimeEllapsedControl") {}

	public EZData.Property<string> TextProperty {get {return _privateTextProperty;}}
	public string Text {get {return TextProperty.GetValue();} set {TextProperty.SetValue(value);}}

	public EZData.Property<string> TimeValueProperty {get {return _privateTimeValueProperty;}}
	public string TimeValue {get {return TimeValueProperty.GetValue();} set {TimeValueProperty.SetValue(value);}}

	public EZData.Property<bool> TimerEnabledProperty {get {return _privateTimerEnabledProperty;}}
	public bool TimerEnabled {get {return TimerEnabledProperty.GetValue();} set {TimerEnabledProperty.SetValue(value);}}

	public EZData.Property<string> CaptionProperty {get {return _privateCaptionProperty;}}
	public string Caption {get {return CaptionProperty.GetValue();} set {CaptionProperty.SetValue(value);}}

	public override void Clean()
	{
		base.Clean();
		CoreBase.Game.CompetitionsManager.UpdateStatus -= EventUpdateStatusHandler;
	}
	protected override void CreateControls()
	{
		base.CreateControls();
		UpdateView();
		CoreBase.Game.CompetitionsManager.UpdateStatus += EventUpdateStatusHandler;
	}
	protected override void FrameUpdate()
	{
		base.FrameUpdate();
		// The countdown updates only while a competition is cached and the user's competitions
		// still hold its TimerId; otherwise TimeValue keeps its last value.
		if (_competitionData == null || CoreBase.Game.User == null || CoreBase.Game.User.Competitions == null || !CoreBase.Game.User.Competitions.ContainsKey(_competitionData.TimerId))
		{
			return;
		}
		TimeValue = Helper.SecondsToString(_competitionData.RemainingTime, " ");
	}
	protected virtual void UpdateView()
	{
		// The lookup uses KingdomBattleCompetitionId. When it finds nothing and _competitionData
		// is null, the view is left as it was.
		CoreBase.Game.User.Competitions.TryGetValue(CoreBase.Game.CompetitionsManager.KingdomBattleCompetitionId, out _competitionData);
		if (_competitionData == null)
		{
			return;
		}
		// The timer shows for In_Progress and Scheduled. Not_Available hides the whole control,
		// and any other status changes no label.
		TimerEnabled = (_competitionData.CompetitionStatus == Braredex.Vikings.Server.API.Dictionary.CompetitionStatus.In_Progress || _competitionData.CompetitionStatus == Braredex.Vikings.Server.API.Dictionary.CompetitionStatus.Scheduled);
		if (_competitionData.CompetitionStatus == Braredex.Vikings.Server.API.Dictionary.CompetitionStatus.Not_Available)
		{
			Caption = Language.DailyCompetitions_Dialog.CompetitionCompleted;
			Visible = false;
		}
		else if (_competitionData.CompetitionStatus == Braredex.Vikings.Server.API.Dictionary.CompetitionStatus.In_Progress)
		{
			Text = Language.KingdomsWar.KingdomsCompetitionEndsIn;
		}
		else if (_competitionData.CompetitionStatus == Braredex.Vikings.Server.API.Dictionary.CompetitionStatus.Scheduled)
		{
			Text = Language.DailyCompetitions_Dialog.CompetitionWillStartIn;
		}
		if (CoreBase.Game.User != null && CoreBase.Game.User.Competitions != null && CoreBase.Game.User.Competitions.ContainsKey(_competitionData.TimerId))
		{
			TimeValue = Helper.SecondsToString(_competitionData.RemainingTime, " ");
		}
		// Both updates lay out the parent panel and this control again after the texts have
		// changed.
		ParentPanel.Update();
		Update();
	}
	private void EventUpdateStatusHandler(CompetitionData v)
	{
		UpdateView();
	}

}
