/*
 * Shows a countdown for the first competition of one type found in the user's competitions: the
 * time until start in the Parctical status, the time until end once Started, and a completed
 * caption otherwise. UpdateView picks the competition and sets the texts. Manager events for that
 * type, and a check on every frame, run it again. FrameUpdate refreshes the time while the timer
 * is on. CreateControls subscribes to three manager events and Clean removes them.
 */
using System.Collections.Generic;
using EZData;
using Braredex.Vikings.Server.API.Dictionary;
using Data;

public class ThroneTimeEllapsedControl : DynamicControl
{
    /// <summary>
    /// The competition last chosen by UpdateView; null when the user has none of this type.
    /// </summary>
    private CompetitionData _competitionData;
    private readonly CompetitionsType _competitionsType;
    private readonly Property<string> _privateTextProperty = new Property<string>();
    private readonly Property<string> _privateTimeValueProperty = new Property<string>();
    private readonly Property<bool> _privateTimerEnabledProperty = new Property<bool>();
    private readonly Property<string> _privateCaptionProperty = new Property<string>();

    public ThroneTimeEllapsedControl(CompetitionsType competitionType) : base("WorldThrone/ThroneTimeEllapsedControl")
    {
        _competitionsType = competitionType;
    }

    public Property<string> TextProperty
    {
        get { return _privateTextProperty; }
    }

    public string Text
    {
        get { return TextProperty.GetValue(); }
        set { TextProperty.SetValue(value); }
    }

    public Property<string> TimeValueProperty
    {
        get { return _privateTimeValueProperty; }
    }

    public string TimeValue
    {
        get { return TimeValueProperty.GetValue(); }
        set { TimeValueProperty.SetValue(value); }
    }

    public Property<bool> TimerEnabledProperty
    {
        get { return _privateTimerEnabledProperty; }
    }

    public bool TimerEnabled
    {
        get { return TimerEnabledProperty.GetValue(); }
        set { TimerEnabledProperty.SetValue(value); }
    }

    public Property<string> CaptionProperty
    {
        get { return _privateCaptionProperty; }
    }

    public string Caption
    {
        get { return CaptionProperty.GetValue(); }
        set { CaptionProperty.SetValue(value); }
    }

    public override void Clean()
    {
        base.Clean();

        CoreBase.Game.CompetitionsManager.UpdateStatus -= UpdateStatusHandler;
        CoreBase.Game.CompetitionsManager.Added -= AddedHandler;
        CoreBase.Game.CompetitionsManager.Deleted -= DeletedHandler;
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        UpdateView();
        CoreBase.Game.CompetitionsManager.UpdateStatus += UpdateStatusHandler;
        CoreBase.Game.CompetitionsManager.Added += AddedHandler;
        CoreBase.Game.CompetitionsManager.Deleted += DeletedHandler;
    }

    protected override void FrameUpdate()
    {
        base.FrameUpdate();

        // If the held competition is no longer in the user's competitions under its TimerId, the
        // view is rebuilt, which may set _competitionData to null.
        if (_competitionData != null && !CoreBase.Game.User.Competitions.ContainsKey(_competitionData.TimerId))
            UpdateView();

        if (_competitionData == null)
            return;

        if (!TimerEnabled)
            return;

        // Parctical counts down StartTimer; any other status with the timer on counts down
        // FinishTimer.
        TimeValue = Helper.SecondsToString(_competitionData.CompetitionStatus == CompetitionStatus.Parctical
            ? _competitionData.StartTimer.RemainingTime
            : _competitionData.FinishTimer.RemainingTime, " ");
    }

    private void UpdateView()
    {
        _competitionData = GetCompetition();

        bool timerEnabled = false;

        // A missing or completed competition sets only Caption and leaves the timer off; Text
        // keeps whatever it held before.
        if (_competitionData == null || _competitionData.CompetitionStatus == CompetitionStatus.Completed)
        {
            Caption = Language.DailyCompetitions_Dialog.CompetitionCompleted;
        }
        else if (_competitionData.CompetitionStatus == CompetitionStatus.Started)
        {
            Text = Language.DailyCompetitions_Dialog.TillEndOfCompetitionLeft;
            timerEnabled = true;
        }
        else if (_competitionData.CompetitionStatus == CompetitionStatus.Parctical)
        {
            Text = Language.DailyCompetitions_Dialog.CompetitionWillStartIn;
            timerEnabled = true;
        }

        // Any status not matched above also leaves the timer off.
        TimerEnabled = timerEnabled;
    }

    protected virtual CompetitionData GetCompetition()
    {
        // Returns the first match in the Values enumeration, so if several competitions share the
        // type, that order decides which one is shown.
        foreach (CompetitionData competitionData in CoreBase.Game.User.Competitions.Values)
        {
            if (competitionData.CompetitionsType != _competitionsType)
                continue;

            return competitionData;
        }

        return null;
    }

    private void UpdateStatusHandler(CompetitionData v)
    {
        if (v.CompetitionsType == _competitionsType)
            UpdateView();
    }

    private void AddedHandler(List<int> ids)
    {
        // Rebuilds at most once per batch, on the first added id of this type; each id is read
        // through the Competitions indexer.
        foreach (var id in ids)
        {
            if (CoreBase.Game.User.Competitions[id].CompetitionsType != _competitionsType)
                continue;

            UpdateView();
            break;
        }
    }

    private void DeletedHandler(CompetitionData v)
    {
        if (v.CompetitionsType == _competitionsType)
            UpdateView();
    }
}
