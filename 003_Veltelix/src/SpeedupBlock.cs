/*
 * Shows the progress and remaining time of a timed queue inside the speed-up panel, with a preview
 * of the effect of a pending speed-up. _queueData, _checkFreeSpeedup and AdditionalSpeedupTime are
 * set from outside this class. The overridden UpdateProgressTime then derives from them the
 * displayed time, two progress bars, the free-boost flag and the bar layout.
 */
using EZData;
using UnityEngine;

public class SpeedupBlock : ProgressBlock
{
    /// <summary>
    /// When false, FreeBoostEnabled is never turned on, whatever the remaining time.
    /// </summary>
    protected bool _checkFreeSpeedup;
    protected Data.TimerData _queueData;

    /// <summary>
    /// Scales the free speed-up threshold; overrides widen or narrow the window in which the free
    /// boost appears.
    /// </summary>
    protected virtual int FreeTimeMultiplier {
        get { return 1; }
    }

    protected virtual FreeSpeedupProcessType FreeSpeedupProcessType
    {
        get { return global::FreeSpeedupProcessType.Undefined; }
    }
    /// <summary>
    /// Seconds of speed-up selected but not yet applied; they are subtracted from the remaining
    /// time for the preview.
    /// </summary>
    public float AdditionalSpeedupTime;
    /// <summary>
    /// Unadjusted remaining time, copied from the queue on each update.
    /// </summary>
    public double RemainingTime;

    private readonly Property<Vector3> _privateTimePositionProperty = new Property<Vector3>();
    private readonly Property<Vector3> _privateProgressPositionProperty = new Property<Vector3>();
    private readonly Property<int> _privateProgressWidthProperty = new Property<int>();
    private readonly Property<double> _privateSecondScrollValueProperty = new Property<double>();
    private readonly Property<bool> _privateIsFullSpeedupProperty = new Property<bool>();

    #region Properties

    public Property<Vector3> TimePositionProperty
    {
        get { return _privateTimePositionProperty; }
    }

    public Vector3 TimePosition
    {
        get { return TimePositionProperty.GetValue(); }
        set { TimePositionProperty.SetValue(value); }
    }

    public Property<Vector3> ProgressPositionProperty
    {
        get { return _privateProgressPositionProperty; }
    }

    public Vector3 ProgressPosition
    {
        get { return ProgressPositionProperty.GetValue(); }
        set { ProgressPositionProperty.SetValue(value); }
    }

    public Property<int> ProgressWidthProperty
    {
        get { return _privateProgressWidthProperty; }
    }

    public int ProgressWidth
    {
        get { return ProgressWidthProperty.GetValue(); }
        set { ProgressWidthProperty.SetValue(value); }
    }

    public Property<double> SecondScrollValueProperty
    {
        get { return _privateSecondScrollValueProperty; }
    }

    public double SecondScrollValue
    {
        get { return SecondScrollValueProperty.GetValue(); }
        set { SecondScrollValueProperty.SetValue(value); }
    }

    public Property<bool> IsFullSpeedupProperty
    {
        get { return _privateIsFullSpeedupProperty; }
    }

    public bool IsFullSpeedup
    {
        get { return IsFullSpeedupProperty.GetValue(); }
        set { IsFullSpeedupProperty.SetValue(value); }
    }

    #endregion



    public SpeedupBlock() : base("Blocks/Speedup")
    {
        // The speed-up panel's progress has no cancel; the queue's own progress block cancels it.
        CancelEnabled = false;
    }

    /// <summary>
    /// Variant prefabs keep the same no-cancel rule.
    /// </summary>
    public SpeedupBlock(string prefabName) : base(prefabName)
    {
        CancelEnabled = false;
    }
    #region Methods

    protected override void UpdateProgressTime()
    {
        // Skips the update while a server command is pending, and after the timer has effectively
        // reached zero, so the last displayed values stay.
        if (Server.BasePlugin.IsWaitCommand)
            return;
        if (_queueData == null || IsPanelCleaning)
            return;

        if (Helper.Approximately(_queueData.RemainingTime, 0))
            return;
            
        // For example, a free threshold of 300 s with multiplier 1 enables the free boost at 299 s
        // left but not at 300 s.
        FreeBoostEnabled = _checkFreeSpeedup && _queueData.RemainingTime < (DataHelper.GetFreeSpeedupSeconds( FreeSpeedupProcessType ) * FreeTimeMultiplier);
        RemainingTime = _queueData.RemainingTime;
        // Clamped at zero. With 600 s left and 900 s selected, the time is 0 and, because the
        // speed-up is positive, the finish-process text replaces the time.
        var remainingTime = System.Math.Max(0, _queueData.RemainingTime - AdditionalSpeedupTime);
        TimeSeconds = remainingTime;
        if (remainingTime <= Mathf.Epsilon && AdditionalSpeedupTime > 0)
        {
            IsFullSpeedup = true;
            TimeLeft = Language.SpeedUpProcess_Dialog.BoostFinishProcess;
        }
        else
        {
            IsFullSpeedup = false;
            TimeLeft = Helper.SecondsToString( remainingTime );
        }

        // The first bar shows real progress and the second shows progress after the pending
        // speed-up. With a total of 1000, 600 remaining and 200 additional, they are 0.4 and 0.6.
        ScrollValue = (_queueData.TotalTime - _queueData.RemainingTime)/_queueData.TotalTime;
        SecondScrollValue = (_queueData.TotalTime - remainingTime)/_queueData.TotalTime;
            
        var pos = TimePosition;
        pos.x = FreeBoostEnabled ? -245 : -245;
        TimePosition = pos;
            
        // When the free boost is shown, the bar narrows from 700 to 450 and its x moves from 251
        // to 130.
        ProgressWidth = FreeBoostEnabled ? 450 : 700;
        pos = ProgressPosition;
        pos.x = FreeBoostEnabled ? 130 : 251;
        ProgressPosition = pos;
    }

    #endregion
}
