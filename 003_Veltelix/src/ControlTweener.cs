using System;

/// <summary>
/// Show or hide animation of a control. Show and Hide build the game's tweener for the type
/// (IoCSetup), start it and call the action when it is done; a tweener without an animation is
/// done at once.
/// </summary>
public abstract class ControlTweener
{
    private Action<DynamicControl> _action;

    protected ControlTweener(DynamicControl control, Action<DynamicControl> action)
    {
        Control = control;
        _action = action;
    }

    public DynamicControl Control { get; private set; }

    /// <summary>
    /// Seconds the whole animation takes.
    /// </summary>
    public float Duration { get; set; }

    public bool IsDone { get; private set; }

    public static T Show<T>(DynamicControl control, Action<DynamicControl> action) where T : ControlTweener
    {
        var tweener = IoCSetup.Resolve<T>(control, action);
        if (!tweener.ShowInternal())
        {
            tweener.FireDone();
        }
        return tweener;
    }

    public static T Hide<T>(DynamicControl control, Action<DynamicControl> action) where T : ControlTweener
    {
        var tweener = IoCSetup.Resolve<T>(control, action);
        if (!tweener.HideInternal())
        {
            tweener.FireDone();
        }
        return tweener;
    }

    /// <summary>
    /// Starts the show animation; false when there is none.
    /// </summary>
    protected virtual bool ShowInternal()
    {
        return false;
    }

    /// <summary>
    /// Starts the hide animation; false when there is none.
    /// </summary>
    protected virtual bool HideInternal()
    {
        return false;
    }

    /// <summary>
    /// Stops the animation where it is; the action is not called.
    /// </summary>
    public virtual void Stop()
    {
    }

    /// <summary>
    /// Calls the action once.
    /// </summary>
    protected void FireDone()
    {
        if (IsDone)
        {
            return;
        }
        IsDone = true;
        Action<DynamicControl> action = _action;
        _action = null;
        if (action != null)
        {
            action(Control);
        }
    }
}
