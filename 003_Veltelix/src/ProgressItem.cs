/*
 * Base binding context for one timed queue row. It exposes bindable text, progress and flag
 * properties, and refreshes them from TimerData on every PanelManager frame update from
 * construction until Clean. When the remaining time reaches zero, Finish unsubscribes and raises
 * Finished. Subclasses supply the timer, the label and the tap actions, and tune the free-boost
 * and help checks through virtual hooks.
 */
using EZData;

public class ProgressItem : Context
{
    private readonly Property<string> _privateActionNameProperty = new Property<string>();
    public EZData.Property<string> ActionNameProperty { get { return _privateActionNameProperty; } }
    public string ActionName { get { return ActionNameProperty.GetValue(); } set { ActionNameProperty.SetValue(value); } }

    private readonly Property<string> _privateRemainingTimeProperty = new Property<string>();
    public EZData.Property<string> RemainingTimeProperty { get { return _privateRemainingTimeProperty; } }
    public string RemainingTime { get { return RemainingTimeProperty.GetValue(); } set { RemainingTimeProperty.SetValue(value); } }

    private readonly Property<double> _privateProgressProperty = new Property<double>();
    public EZData.Property<double> ProgressProperty { get { return _privateProgressProperty; } }
    public double Progress { get { return ProgressProperty.GetValue(); } set { ProgressProperty.SetValue(value); } }

    private readonly Property<bool> _privateFreeBoostEnabledProperty = new Property<bool>();
    public EZData.Property<bool> FreeBoostEnabledProperty { get { return _privateFreeBoostEnabledProperty; } }
    public bool FreeBoostEnabled { get { return FreeBoostEnabledProperty.GetValue(); } set { FreeBoostEnabledProperty.SetValue(value); } }

    private readonly Property<bool> _privateHelpEnabledProperty = new Property<bool>();
    public EZData.Property<bool> HelpEnabledProperty { get { return _privateHelpEnabledProperty; } }
    public bool HelpEnabled { get { return HelpEnabledProperty.GetValue(); } set { HelpEnabledProperty.SetValue(value); } }

    private readonly Property<UnityEngine.GameObject> _privateFreeBoostGameObjectProperty = new Property<UnityEngine.GameObject>();
    public EZData.Property<UnityEngine.GameObject> FreeBoostGameObjectProperty { get { return _privateFreeBoostGameObjectProperty; } }
    public UnityEngine.GameObject FreeBoostGameObject { get { return FreeBoostGameObjectProperty.GetValue(); } set { FreeBoostGameObjectProperty.SetValue(value); } }

    private readonly Property<bool> _privateClickEffectEnableProperty = new Property<bool>();
    public EZData.Property<bool> ClickEffectEnableProperty { get { return _privateClickEffectEnableProperty; } }
    public bool ClickEffectEnable { get { return ClickEffectEnableProperty.GetValue(); } set { ClickEffectEnableProperty.SetValue(value); } }

    /// <summary>
    /// Off by default; FreeBoostEnabled can become true only when a subclass sets this.
    /// </summary>
    protected bool _checkFreeAcceleration;

    public ProgressItem(Data.TimerData timerData)
    {
        TimerData = timerData;
        // Each instance stays subscribed until Clean runs, so an item dropped without Clean or
        // Finish keeps being updated.
        PanelManager.Instance.FrameUpdate += FrameUpdateHandler;
    }

    public virtual void Accelerate()
    {
    }

    public void FreeAccelerate()
    {
        // Free completion is attempted only when the timer does not report it as disabled.
        if (!TimerData.FreeAccelerateDisabled())
        {
            FreeAccelerateInternal();
        }
    }

    protected virtual void FreeAccelerateInternal()
    {
		
    }

    public virtual void IconClick()
    {
    }

    public virtual void HelpProcess()
    {
    }

    public virtual void PressStart()
    {
        ClickEffectEnable = true;
    }

    public virtual void PressEnd()
    {
        ClickEffectEnable = false;
    }

    protected virtual bool Helpable { get { return false; }  }

    public Data.TimerData TimerData { get; protected set; }

    /// <summary>
    /// Multiplies the free-speedup threshold used in the frame update.
    /// </summary>
    protected virtual int FreeTimeMultiplier { get { return 1; } }

    protected virtual FreeSpeedupProcessType FreeSpeedupProcessType { get { return FreeSpeedupProcessType.Undefined; } }

    public event ParameterHandler<ProgressItem> Finished;

    public virtual void Clean()
    {
        PanelManager.Instance.FrameUpdate -= FrameUpdateHandler;
    }

    protected virtual void Finish()
    {
        // Clean runs before the event, so no further frame update reaches the item while listeners
        // handle Finished.
        Clean();
        if (Finished != null)
        {
            Finished(this);
        }
    }

    protected virtual void FrameUpdateHandler()
    {
        if (TimerData == null || !CoreBase.Game.IsStarted)
            return;

        if (CoreBase.Game == null || CoreBase.Game.User == null || CoreBase.Game.Dictionary == null)
            return;
        
        // For example, with a 300-second free threshold, multiplier 1 and 299 seconds left, the
        // boost turns on; at exactly 300 seconds it stays off.
        FreeBoostEnabled = _checkFreeAcceleration && TimerData.RemainingTime < DataHelper.GetFreeSpeedupSeconds(FreeSpeedupProcessType) * FreeTimeMultiplier;
        // Help shows only when no free boost is offered, the user is in an alliance with a
        // positive id, and IsHelpAvailable is true.
        HelpEnabled = !FreeBoostEnabled && CoreBase.Game.User.Alliance != null && CoreBase.Game.User.Alliance.Id > 0 && IsHelpAvailable;
        RemainingTime = Helper.SecondsToString(TimerData.RemainingTime, " ");
        // Share of time elapsed; with a total of 600 and 150 remaining this is 450/600.
        Progress = (TimerData.TotalTime - TimerData.RemainingTime) / TimerData.TotalTime;
        // Zero or negative remaining time finishes the item, unless a subclass overrides Finish.
        if (TimerData.RemainingTime <= 0)
        {
            Finish();
        }
    }

    public virtual bool IsHelpAvailable { get { return false; } }

    public virtual void Update() { }
}
