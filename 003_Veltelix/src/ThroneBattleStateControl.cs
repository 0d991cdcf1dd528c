/*
 * Shows the throne battle state from the competitionData and competitionDataDetails entries in
 * Data. It covers a status line, an owner line, a no-emperor message, the local player's capture
 * duration and a countdown to the competition's start or end. CreateControls computes the status
 * once. Each frame, FrameUpdate advances the local capture duration by the frame time and
 * refreshes the countdown, which reformats the duration only when its whole seconds change.
 * PreferableSize passes TimerVisible to the size controller so the layout can depend on whether
 * the countdown shows.
 */
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;
using EZData;

public class ThroneBattleStateControl : DynamicControl
{
  #region Variables

  /// <summary>
  /// Seconds the local player has held the captured point, advanced each frame while the owner
  /// timer shows.
  /// </summary>
  private double _wonderCaptureDuration;
  /// <summary>
  /// Whole seconds last written to OwnerTimerValue, so the string is rebuilt once per second
  /// instead of every frame.
  /// </summary>
  private int    _lastWonderCaptureDuration;

  #endregion


  #region Properties

  private readonly Property<string> _privateStatusTextProperty = new Property<string>();
  public Property<string> StatusTextProperty { get { return _privateStatusTextProperty; } }
  public string StatusText
  {
      get { return StatusTextProperty.GetValue(); }
      set { StatusTextProperty.SetValue(value); }
  }

  private readonly Property<string> _privateOwnerTextProperty = new Property<string>();
  public Property<string> OwnerTextProperty { get { return _privateOwnerTextProperty; } }
  public string OwnerText
  {
      get { return OwnerTextProperty.GetValue(); }
      set { OwnerTextProperty.SetValue(value); }
  }

  private readonly Property<bool> _privateOwnerTimerVisibleProperty = new Property<bool>();
  public Property<bool> OwnerTimerVisibleProperty { get { return _privateOwnerTimerVisibleProperty; } }
  public bool OwnerTimerVisible
  {
      get { return OwnerTimerVisibleProperty.GetValue(); }
      set { OwnerTimerVisibleProperty.SetValue(value); }
  }

  private readonly Property<string> _privateOwnerTimerTextProperty = new Property<string>();
  public Property<string> OwnerTimerTextProperty { get { return _privateOwnerTimerTextProperty; } }
  public string OwnerTimerText
  {
      get { return OwnerTimerTextProperty.GetValue(); }
      set { OwnerTimerTextProperty.SetValue(value); }
  }

  private readonly Property<string> _privateOwnerTimerValueProperty = new Property<string>();
  public Property<string> OwnerTimerValueProperty { get { return _privateOwnerTimerValueProperty; } }
  public string OwnerTimerValue
  {
      get { return OwnerTimerValueProperty.GetValue(); }
      set { OwnerTimerValueProperty.SetValue(value); }
  }

  private readonly Property<bool> _privateTimerVisibleProperty = new Property<bool>();
  public Property<bool> TimerVisibleProperty { get { return _privateTimerVisibleProperty; } }
  public bool TimerVisible
  {
      get { return TimerVisibleProperty.GetValue(); }
      set { TimerVisibleProperty.SetValue(value); }
  }

  private readonly Property<string> _privateTimerTitleProperty = new Property<string>();
  public Property<string> TimerTitleProperty { get { return _privateTimerTitleProperty; } }
  public string TimerTitle
  {
      get { return TimerTitleProperty.GetValue(); }
      set { TimerTitleProperty.SetValue(value); }
  }

  private readonly Property<float> _privateTimerScrollValueProperty = new Property<float>();
  public Property<float> TimerScrollValueProperty { get { return _privateTimerScrollValueProperty; } }
  public float TimerScrollValue
  {
      get { return TimerScrollValueProperty.GetValue(); }
      set { TimerScrollValueProperty.SetValue(value); }
  }

  private readonly Property<string> _privateTimerTextProperty = new Property<string>();
  public Property<string> TimerTextProperty { get { return _privateTimerTextProperty; } }
  public string TimerText
  {
      get { return TimerTextProperty.GetValue(); }
      set { TimerTextProperty.SetValue(value); }
  }

  private readonly Property<string> _privateNoEmperorTextProperty = new Property<string>();
  public Property<string> NoEmperorTextProperty { get { return _privateNoEmperorTextProperty; } }
  public string NoEmperorText
  {
      get { return NoEmperorTextProperty.GetValue(); }
      set { NoEmperorTextProperty.SetValue(value); }
  }

  private readonly Property<bool> _privateNoEmperorTextVisibleProperty = new Property<bool>();
  public Property<bool> NoEmperorTextVisibleProperty { get { return _privateNoEmperorTextVisibleProperty; } }
  public bool NoEmperorTextVisible
  {
      get { return NoEmperorTextVisibleProperty.GetValue(); }
      set { NoEmperorTextVisibleProperty.SetValue(value); }
  }

  #endregion

  #region Base Overrides

  public ThroneBattleStateControl()
    : base("Competitions/ThroneBattle/ThroneBattleStateControl") { }

  public override Point PreferableSize
  {
    get
    {
      // With no size controller, the base size is returned unchanged.
      if (_preferableSizeController != null) _preferableSizeController.SetParameter("TimerVisible", TimerVisible);

      return base.PreferableSize;
    }
  }

  protected override void CreateControls()
  {
    base.CreateControls();

    UpdateStatus();
    UpdateTimer();
  }

  private void UpdateStatus()
  {
    CompetitionData competitionData = Data.Get<CompetitionData>("competitionData");
    CompetitionData competitionDataDetails = Data.Get<CompetitionData>("competitionDataDetails");

    // Without both entries nothing is set and the text properties keep their defaults.
    if (competitionData == null || competitionDataDetails == null) return;

    // A finished competition shows the winner; any other status shows the current capture point.
    ThroneBattleCapturePoint throneCapturePoint = competitionData.CompetitionStatus == CompetitionStatus.Finished
                                                    ? competitionDataDetails.ThroneBattle.GetWinner(256, 512)
                                                    : competitionDataDetails.ThroneBattle.GetCapturePoint(256, 512);

    if (throneCapturePoint == null) // all of points are not have owner
    {
      // Returning here leaves OwnerTimerVisible unset, so no capture duration is tracked.
      NoEmperorTextVisible = true;
      NoEmperorText = Language.EmperorKingdom.ExpectSoonResultsCompetitionWillAppearHere;

      return;
    }

    // This is computed for every status and later gates the owner timer.
    bool isLocalPlayersPoint = throneCapturePoint.User != null && throneCapturePoint.User.Id == CoreBase.Game.User.Id;
    string statusText, ownerText;

    if (competitionData.CompetitionStatus == CompetitionStatus.Finished)
    {
      statusText = Language.EmperorKingdom.Status_Unavailable;
      ownerText  = "[553615]" + Language.EmperorKingdom.Ruler + "[-] [8E0802]" + DataHelper.GetUserNameWithAllianceTag(throneCapturePoint.User) + "[-]";
      // The no-emperor message can appear together with the ruler line, and setting it also hides
      // the owner timer below.
      if (DataHelper.Emperor == null) // none know emperor
      {
        NoEmperorTextVisible = true;
        NoEmperorText = Language.EmperorKingdom.ExpectSoonResultsCompetitionWillAppearHere;
      }
    }
    else
    {
      // The color tag opened here is closed after both branches.
      ownerText = "[8E0802]";

      if (throneCapturePoint.IsCaptured)
      {
        if (throneCapturePoint.User != null && throneCapturePoint.User.Id == CoreBase.Game.User.Id)
          statusText = Language.EmperorKingdom.Status_CapturedByYou;
        else statusText = Language.EmperorKingdom.Status_Captured;

        // A captured point without user data shows the generic enemy label.
        ownerText += throneCapturePoint.User != null ? DataHelper.GetUserNameWithAllianceTag(throneCapturePoint.User) : Language.EmperorKingdom.EnemyJarl;
      }
      else
      {
        statusText = Language.EmperorKingdom.Status_NotCaptured;
        ownerText += Language.EmperorKingdom.ThroneJotunheimIsNotCaptured;
      }

      ownerText += "[-]";
    }

    StatusText      = "[553615]" + Language.Locations_Dialog.Status + "[-] [8E0802]" + statusText  + "[-]";
    OwnerText       = ownerText;
    // This depends on NoEmperorTextVisible, which may have been set earlier in this call, so a
    // finished competition with an unknown emperor hides the timer even for the local winner.
    OwnerTimerVisible = isLocalPlayersPoint && !NoEmperorTextVisible;

    if (OwnerTimerVisible)
    {
      // For example, CaptureDuration 100 s, last update at server time 1000 and now 1030 in a
      // started competition gives 130 s.
      _wonderCaptureDuration = throneCapturePoint.CaptureDuration;

      // adding time delta between last capture status update and current time for ongoing competition
      if (competitionData.CompetitionStatus == CompetitionStatus.Started)
        _wonderCaptureDuration += CoreBase.Game.ServerTime - throneCapturePoint.LasCaptureDurationUpdate;

      OwnerTimerText = Language.EmperorKingdom.DurationCapture;
      OwnerTimerValue = Helper.SecondsToString(_wonderCaptureDuration, " ");
    }
  }

  private void UpdateTimer()
  {
    CompetitionData competitionData = Data.Get<CompetitionData>("competitionData");

    if (competitionData == null) return;

    // Only Waiting and Started show the countdown; any other status hides it and stops here.
    TimerVisible = competitionData.CompetitionStatus == CompetitionStatus.Waiting ||
                   competitionData.CompetitionStatus == CompetitionStatus.Started;

    if (!TimerVisible) return;

    double timerValue, timerLimit;

    if (competitionData.CompetitionStatus == CompetitionStatus.Waiting)
    {
      TimerTitle = Language.DailyCompetitions_Dialog.CompetitionWillStartIn;
      timerValue = competitionData.StartTimer.RemainingTime;
      // While waiting, progress spans from the announcement to the start.
      timerLimit = competitionData.StartTimer.TargetServerTime - competitionData.AnnounceUnixTime;
    }
    else // competitionData.CompetitionStatus == CompetitionStatus.Started)
    {
      TimerTitle = Language.DailyCompetitions_Dialog.TillEndOfCompetitionLeft;
      timerValue = competitionData.FinishTimer.RemainingTime;
      // While started, progress spans from the start to the finish.
      timerLimit = competitionData.FinishTimer.TargetServerTime - competitionData.StartTimer.TargetServerTime;
    }

    // For example, limit 3600 s with 900 s remaining gives 1 - 0.25 = 0.75, so the bar fills as
    // time runs out.
    TimerScrollValue = (float)(1f - timerValue / timerLimit);
    TimerText        = Helper.SecondsToString(timerValue, " ");

    // This runs every frame, so only whole seconds are compared: 12.3 to 12.9 skips, and reaching
    // 13 reformats.
    if (OwnerTimerVisible && (int)_wonderCaptureDuration != _lastWonderCaptureDuration)
    {
      _lastWonderCaptureDuration = (int)_wonderCaptureDuration;

      OwnerTimerValue = Helper.SecondsToString(_wonderCaptureDuration, " ");
    }
  }

  protected override void FrameUpdate()
  {
    base.FrameUpdate();

    // Real frame time is added whenever the owner timer is shown, between the less frequent status
    // computations.
    if (OwnerTimerVisible)
      _wonderCaptureDuration += Time.deltaTime;

    // The countdown reads RemainingTime again every frame.
    UpdateTimer();
  }

  #endregion
}
