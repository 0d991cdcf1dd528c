/*
 * An abstract NGUI binding that reports whether a subclass's widget is both enabled and holding a
 * value, and raises OnImageVisibleChanged when that changes. When PlayWaitAnimation is set, it
 * runs a wait animation through ImageWaitAnimationHelper while the widget is enabled but still
 * empty. Update polls visibility every frame, and both Update and OnChange re-decide whether the
 * animation should run. Start and later OnEnable calls can start the animation, and OnDisable and
 * OnDestroy stop it. The _waitAnimation handle is the only record of a running animation and is
 * cleared each time it is stopped.
 */
using UnityEngine;

public abstract class NguiImageBinding : NguiBinding
{
    public Vector2 WaitAnimationPosition = Vector2.zero;
    public bool PlayWaitAnimation;

    private ImageWaitAnimationHelper.AnimationData _waitAnimation;
    /// <summary>
    /// Set at the end of Start so that OnEnable does nothing until Start has run once.
    /// </summary>
    private bool _isStarted;

    protected abstract UIWidget Widget { get; }
    protected abstract bool HasValue { get; }

    [HideInInspector]
    public event System.Action<bool> OnImageVisibleChanged;

    public bool IsImageVisible { get; private set; }

    /// <summary>
    /// Falls back to 1 when there is no widget, so callers that divide by or scale from this size
    /// get a nonzero value.
    /// </summary>
    public int ImageWidth { get { return !Widget ? 1 : Widget.width; } }
    public int ImageHeight { get { return !Widget ? 1 : Widget.height; } }

    public override void Start()
    {
        base.Start();
        if (PlayWaitAnimation && Widget && Widget.enabled)
        {
            StartWaitAnimation();
        }

        _isStarted = true;
    }

    private void OnEnable()
    {
        if (!_isStarted)
        {
            return;
        }

        if (PlayWaitAnimation && Widget && Widget.enabled)
        {
            StartWaitAnimation();
        }
    }

    private void OnDisable()
    {
        ImageWaitAnimationHelper.StopAnimation(_waitAnimation);
        _waitAnimation = null;
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        StopWaitAnimation();
    }

    protected override void OnChange()
    {
        base.OnChange();

        if (!PlayWaitAnimation)
        {
            return;
        }

        UpdateWaitAnimation();
    }

    protected virtual void Update()
    {
        if (Widget)
        {
            // The image counts as visible only when the widget is enabled and has a value. Without
            // a widget, IsImageVisible keeps its last value and no event fires.
            bool isImageVisible = (Widget.enabled && HasValue);
            if (isImageVisible != IsImageVisible)
            {
                IsImageVisible = isImageVisible;
                if (OnImageVisibleChanged != null)
                {
                    OnImageVisibleChanged(IsImageVisible);
                }
            }
        }

        if (!PlayWaitAnimation)
        {
            return;
        }

        UpdateWaitAnimation();
    }

    private void UpdateWaitAnimation()
    {
        // The animation should run only while an enabled widget has no value yet. Every other case
        // stops it, for example once a value arrives.
        if (!HasValue && Widget && Widget.enabled)
        {
            StartWaitAnimation();
        }
        else
        {
            StopWaitAnimation();
        }
    }

    protected virtual void StartWaitAnimation()
    {
        if (!PlayWaitAnimation || Widget == null || HasValue)
        {
            return;
        }

        // Nothing starts on an inactive object; OnEnable tries again once the object becomes
        // active.
        if (!gameObject.activeInHierarchy)
        {
            return;
        }

        // Update calls this every frame, so a live animation or coroutine in the handle must not
        // be started a second time.
        if (_waitAnimation != null && (_waitAnimation.Animation != null || _waitAnimation.Coroutine != null))
        {
            return;
        }

        _waitAnimation = ImageWaitAnimationHelper.StartAnimation(Widget, WaitAnimationPosition);
    }

    protected virtual void StopWaitAnimation()
    {
        ImageWaitAnimationHelper.StopAnimation(_waitAnimation);
        _waitAnimation = null;
    }
}
