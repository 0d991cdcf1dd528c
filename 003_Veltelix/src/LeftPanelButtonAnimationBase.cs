/*
 * Drives a left-panel button's TweenPosition: Show plays the tween forward, and when it finishes a
 * coroutine waits ShowTime seconds, then plays it in reverse. Subclasses attach PopupedHandler to
 * their popup event only after the first core load, because Awake defers the subscription to
 * OnFirstLoadDone, which unsubscribes itself so it runs once. _isShowed marks the shown phase, and
 * calling Show while shown restarts the hide countdown instead of replaying the tween.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public abstract class LeftPanelButtonAnimationBase : MonoBehaviour
{
    protected virtual float ShowTime
    {
        get { return 10f; }
    }

    protected TweenPosition _tween;
    protected bool _isShowed;

    private void Awake()
    {
        _tween = GetComponent<TweenPosition>();
        _tween.AddOnFinished(OnTweenFinished);
        CoreBase.OnFirstLoadDone += OnFirstLoadDoneHandler;
    }

    private void OnFirstLoadDoneHandler()
    {
        CoreBase.OnFirstLoadDone -= OnFirstLoadDoneHandler;
        SubscribeToPopuped();
    }

    protected virtual void SubscribeToPopuped()
    {}

    protected virtual void PopupedHandler(object sender, EventArgs eventArgs)
    {
        Show(0.5f);
    }

    public virtual void Show(float startDelay = 0f)
    {
        if (_tween == null)
        {
            return;
        }

        if (_isShowed)
        {
            // Already shown, so StopAllCoroutines drops the pending Hide and a fresh countdown
            // starts.
            OnTweenFinished();
        }
        else
        {
            _isShowed = true;
            _tween.delay = startDelay;
            _tween.PlayForward();
        }
    }

    public virtual void OnTweenFinished()
    {
        // Hide clears _isShowed right after PlayReverse, so the finish of the reverse tween stops
        // here and does not start another hide.
        if (!_isShowed)
        {
            return;
        }

        // Unity refuses to start a coroutine on an inactive object.
        if (!gameObject.activeInHierarchy)
        {
            return;
        }

        StopAllCoroutines();
        StartCoroutine(Hide());
    }

    IEnumerator Hide()
    {
        if (_tween == null)
        {
            yield break;
        }

        yield return new WaitForSeconds(ShowTime);
        _tween.PlayReverse();
        _isShowed = false;
    }

    void OnDisable()
    {
        // A deactivated object loses its running coroutines, so the flag is reset here and the
        // next Show plays forward again.
        _isShowed = false;
    }
}
