/*
 * Plays a notification's show and hide animation and reports its lifecycle to one callback as a
 * Done, Showing or Hiding state. The owner calls Initialize first, then PlayShow with the laid-out
 * content size. PlayShow scales the child animation proxies and starts the Show clip a few frames
 * later. Enter and exit events from this object's Animator then move the state to Hiding and then
 * to Done. PlayHide and ForceStop end a notification early, and Update acts as a once-per-second
 * watchdog that corrects the animator when its current clip disagrees with the stored state.
 */
using System;
using UnityEngine;

public class NotificationAnimation : MonoBehaviour
{
    public int DefaultContentWidth = 488;
    public int DefaultContentHeight = 100;
    public Animator Animator;

    private static readonly int STATE_SHOW = Animator.StringToHash("Show");
    private static readonly int STATE_HIDE = Animator.StringToHash("Hide");
    private static readonly int STATE_DEFAULT = Animator.StringToHash("Default");

    /// <summary>
    /// Last state sent through the callback; ChangeState compares against it so each transition is
    /// reported once.
    /// </summary>
    private NotificationPanel_v2.NotificationContent.State _state;
    private int _contentWidth;
    private int _contentHeight;
    private Vector3 _animationScaleFactor;
    /// <summary>
    /// Real time of the last watchdog check; it starts at 0, so the first check happens after the
    /// first second of real time.
    /// </summary>
    private float _checkAnimatorStateTimer;
    private BaseAnimationProxy[] _animationProxies;
    private ParameterHandler<NotificationPanel_v2.NotificationContent.State> _stateChangeCallback;

    /// <summary>
    /// True when there is no game or it has not started; every public entry point and the delayed
    /// show do nothing then.
    /// </summary>
    private bool IsGameStopped
    {
        get
        {
            return CoreBase.Game == null || !CoreBase.Game.IsStarted;
        }
    }

    private void Awake()
    {
        // The listener events are static and fire for every animator, which is why both handlers
        // filter on this Animator; OnDestroy removes both subscriptions.
        AnimatorStateListener.StateExit += this.AnimatorStateExitHandler;
        AnimatorStateListener.StateEnter += this.AnimatorStateEnterHandler;
    }

    private void OnDestroy()
    {
        AnimatorStateListener.StateExit -= this.AnimatorStateExitHandler;
        AnimatorStateListener.StateEnter -= this.AnimatorStateEnterHandler;
    }

    private void Update()
    {
        // Uses unscaled real time, so the check runs once per second whatever the time scale; a
        // missing Animator disables it.
        if (!Animator || Time.realtimeSinceStartup - this._checkAnimatorStateTimer <= 1.0)
            return;
        this._checkAnimatorStateTimer = Time.realtimeSinceStartup;
        AnimatorStateInfo currentAnimatorStateInfo = Animator.GetCurrentAnimatorStateInfo(0);
        // A Show clip running while the state is not Showing is sent to Hide.
        if (currentAnimatorStateInfo.shortNameHash == STATE_SHOW && this._state != NotificationPanel_v2.NotificationContent.State.Showing)
        {
            this.PlayHide();
            CoreBase.LogError("NotificationAnimation: force hide notification because 'Show' animation is active but _state is not 'Showing'");
        }

        // A Hide clip running while the state is not Hiding is stopped outright, which also
        // reports Done.
        if (currentAnimatorStateInfo.shortNameHash != STATE_HIDE || this._state == NotificationPanel_v2.NotificationContent.State.Hiding)
            return;
        this.ForceStop();
        CoreBase.LogError("NotificationAnimation: force stop notification because 'Hide' animation is active but _state is not 'Hiding'");
    }

    public void Initialize(GameObject contentRoot, ParameterHandler<NotificationPanel_v2.NotificationContent.State> stateChangeCallback)
    {
        this._stateChangeCallback = stateChangeCallback;
        // The proxies are gathered once, including inactive children; PlayShow and ChangeState
        // depend on this array and the callback, so Initialize must come first.
        this._animationProxies = this.GetComponentsInChildren<BaseAnimationProxy>(true);
    }

    public void PlayShow(int contentWidth, int contentHeight)
    {
        if (this.IsGameStopped)
            return;
        this._contentWidth = contentWidth;
        this._contentHeight = contentHeight;
        // Example: content of 488 by 152 against the 488 by 100 defaults gives a factor of (1,
        // 1.52, 1).
        this._animationScaleFactor.x = contentWidth / (float) this.DefaultContentWidth;
        this._animationScaleFactor.y = contentHeight / (float) this.DefaultContentHeight;
        this._animationScaleFactor.z = 1f;
        foreach (BaseAnimationProxy animationProxy in this._animationProxies)
            animationProxy.SetupScaleFactor(this._animationScaleFactor);
        // The state is set to Showing before the clip starts, so the watchdog does not hide it.
        this.ChangeState(NotificationPanel_v2.NotificationContent.State.Showing);
        Helper.WaitFrame(5, new Action(this.FireShowAfterDelay));
    }

    public void PlayHide()
    {
        if (this.IsGameStopped)
            return;
        // Only starts the clip; the state becomes Hiding when the animator enters Hide and Done
        // when it leaves.
        this.Animator.Play(STATE_HIDE);
    }

    public void ForceStop()
    {
        if (this.IsGameStopped)
            return;
        // Jumps straight to Default and reports Done without waiting for the Hide exit event.
        this.Animator.Play(STATE_DEFAULT);
        this.ChangeState(NotificationPanel_v2.NotificationContent.State.Done);
    }

    private void FireShowAfterDelay()
    {
        // The game may have stopped during the wait, so the check is repeated.
        if (this.IsGameStopped)
            return;
        this.Animator.Play(STATE_SHOW);
    }

    private void AnimatorStateEnterHandler(Animator animator, AnimatorStateInfo stateInfo)
    {
        if (animator != this.Animator)
            return;
        // Entering Show after PlayShow has already set Showing reports nothing, because
        // ChangeState skips unchanged states.
        if (stateInfo.shortNameHash == STATE_SHOW)
            this.ChangeState(NotificationPanel_v2.NotificationContent.State.Showing);
        if (stateInfo.shortNameHash != STATE_HIDE)
            return;
        this.ChangeState(NotificationPanel_v2.NotificationContent.State.Hiding);
    }

    private void AnimatorStateExitHandler(Animator animator, AnimatorStateInfo stateInfo)
    {
        if (animator != this.Animator || stateInfo.shortNameHash != STATE_HIDE)
            return;
        this.ChangeState(NotificationPanel_v2.NotificationContent.State.Done);
    }

    private void ChangeState(NotificationPanel_v2.NotificationContent.State state)
    {
        if (this._state == state)
            return;
        this._state = state;
        this._stateChangeCallback(state);
    }
}
