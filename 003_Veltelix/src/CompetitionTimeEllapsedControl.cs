/*
 * Shows the countdown for the competition the user has open, taken from
 * CoreBase.Game.User.CompetitionOpened when the controls are created. UpdateView sets the label
 * texts and turns the timer on only for competitions that have not started or are running.
 * FrameUpdate then looks the competition up again by TimerId in User.Competitions on every frame
 * and shows the time to its start or to its finish. Handlers on the CompetitionsManager Opened and
 * UpdateStatus events re-run UpdateView. Clean removes those handlers, and it is what detaches the
 * control from the manager.
 */
using EZData;
using Braredex.Vikings.Server.API.Dictionary;

/// <summary>
/// Competition time and ellapsed info block.
/// </summary>
public class CompetitionTimeEllapsedControl : DynamicControl
{
    #region Db

    /// <summary>
    /// Competition data.
    /// </summary>
    private CompetitionData _competitionData;

    #endregion

    #region Properties

    /// <summary>
    /// Text.
    /// </summary>
    private readonly Property<string> _privateTextProperty = new Property<string>();

    public Property<string> TextProperty
    {
        get { return _privateTextProperty; }
    }

    public string Text
    {
        get { return TextProperty.GetValue(); }
        set { TextProperty.SetValue(value); }
    }

    /// <summary>
    /// Competition time.
    /// </summary>
    private readonly Property<string> _privateTimeValueProperty = new Property<string>();

    public Property<string> TimeValueProperty
    {
        get { return _privateTimeValueProperty; }
    }

    public string TimeValue
    {
        get { return TimeValueProperty.GetValue(); }
        set { TimeValueProperty.SetValue(value); }
    }

    /// <summary>
    /// Timer enabled.
    /// </summary>
    private readonly Property<bool> _privateTimerEnabledProperty = new Property<bool>();

    public Property<bool> TimerEnabledProperty
    {
        get { return _privateTimerEnabledProperty; }
    }

    public bool TimerEnabled
    {
        get { return TimerEnabledProperty.GetValue(); }
        set { TimerEnabledProperty.SetValue(value); }
    }

    /// <summary>
    /// Caption.
    /// </summary>
    private readonly Property<string> _privateCaptionProperty = new Property<string>();

    public Property<string> CaptionProperty
    {
        get { return _privateCaptionProperty; }
    }

    public string Caption
    {
        get { return CaptionProperty.GetValue(); }
        set { CaptionProperty.SetValue(value); }
    }

    #endregion

    #region Constructors

    /// <summary>
    /// Constructor.
    /// </summary>
    public CompetitionTimeEllapsedControl()
        : base("Competitions/CompetitionTimeEllapsedControl")
    {
    }

    /// <summary>
    /// The isKingdom flag only selects the prefab: either the kingdom layout path or the same
    /// default path that the parameterless constructor uses.
    /// </summary>
    public CompetitionTimeEllapsedControl(bool isKingdom)
        : base(isKingdom ? "Competitions/Kingdom/KingdomCompetitionTimeEllapsedControl" : "Competitions/CompetitionTimeEllapsedControl")
    {
    }

    #endregion

    #region Overrides

    /// <summary>
    /// Clean.
    /// </summary>
    public override void Clean()
    {
        // Removing a handler that is not subscribed does nothing for C# events, so this line also
        // works after EventOpenedHandler has already removed itself.
        base.Clean();

        //Unsubscribe from user events.
        CoreBase.Game.CompetitionsManager.Opened -= EventOpenedHandler;
        CoreBase.Game.CompetitionsManager.UpdateStatus -= EventUpdateStatusHandler;
    }

    /// <summary>
    /// Create controls.
    /// </summary>
    protected override void CreateControls()
    {
        base.CreateControls();

        //Set item.
        _competitionData = CoreBase.Game.User.CompetitionOpened;
        // UpdateView runs before the handlers are attached, so the first view comes from the
        // stored opened competition. If that competition is missing from User.Competitions,
        // UpdateView opens the events list panel instead.
        UpdateView();

        //Subscribe to user events.
        CoreBase.Game.CompetitionsManager.Opened += EventOpenedHandler;
        CoreBase.Game.CompetitionsManager.UpdateStatus += EventUpdateStatusHandler;
    }

    /// <summary>
    /// Frame update.
    /// </summary>
    protected override void FrameUpdate()
    {
        base.FrameUpdate();

        // TimerEnabled is set only by UpdateView, so a completed competition stops the per-frame
        // refresh.
        if (!TimerEnabled)
        {
            return;
        }

        // The live entry is fetched by TimerId on every frame instead of using the stored object.
        // Nothing is written when the user, the dictionary or the entry is missing.
        if (_competitionData == null || CoreBase.Game.User == null || CoreBase.Game.User.Competitions == null || !CoreBase.Game.User.Competitions.ContainsKey(_competitionData.TimerId))
        {
            return;
        }

        var competitionData = CoreBase.Game.User.Competitions[_competitionData.TimerId];
        if (competitionData == null)
        {
            return;
        }

        // A competition that has not started counts down its StartTimer, and any other status
        // counts down its FinishTimer. The remaining seconds are formatted by
        // Helper.SecondsToString.
        TimeValue = Helper.SecondsToString(competitionData.CompetitionStatus == CompetitionStatus.NotStarted ? competitionData.StartTimer.RemainingTime : competitionData.FinishTimer.RemainingTime);
    }

    #endregion

    #region Public methods

    /// <summary>
    /// Update view.
    /// </summary>
    public void UpdateView()
    {
        if (_competitionData == null)
        {
            return;
        }

        // If the user no longer has the opened competition in Competitions, the player is sent to
        // the events list panel and the update stops.
        if (!CoreBase.Game.User.Competitions.ContainsKey(_competitionData.TimerId))
        {
            PanelManager.OpenEventsListPanel();
            return;
        }

        var competitionData = CoreBase.Game.User.Competitions[_competitionData.TimerId];
        if (competitionData == null)
        {
            return;
        }

        // The timer runs only for InProgress and NotStarted.
        TimerEnabled = competitionData.CompetitionStatus == CompetitionStatus.InProgress || competitionData.CompetitionStatus == CompetitionStatus.NotStarted;
        if (competitionData.CompetitionStatus == CompetitionStatus.Completed)
        {
            // Completed sets Caption, while the other two statuses set Text, so Text keeps its
            // earlier value once a competition is completed.
            Caption = Language.DailyCompetitions_Dialog.CompetitionCompleted;
        }
        else if (competitionData.CompetitionStatus == CompetitionStatus.InProgress)
        {
            Text = Language.DailyCompetitions_Dialog.TillEndOfCompetitionLeft;
        }
        else if (competitionData.CompetitionStatus == CompetitionStatus.NotStarted)
        {
            Text = Language.DailyCompetitions_Dialog.CompetitionWillStartIn;
        }
    }

    /// <summary>
    /// Update competition status.
    /// </summary>
    /// <param name="v"></param>
    private void EventUpdateStatusHandler(CompetitionData v)
    {
        // The passed data is ignored; the view is rebuilt from the stored TimerId.
        UpdateView();
    }

    /// <summary>
    /// Open competition item.
    /// </summary>
    /// <param name="v"></param>
    private void EventOpenedHandler(CompetitionData v)
    {
        // The handler removes itself first. Only the first Opened event after CreateControls
        // re-reads CompetitionOpened; later events are not seen.
        CoreBase.Game.CompetitionsManager.Opened -= EventOpenedHandler;
        _competitionData = CoreBase.Game.User.CompetitionOpened;
        UpdateView();
    }

    #endregion
}
