/*
 * Shows a pop-up hint over this widget when it is pressed. A single static HintBehaviour is shared
 * by every Hint, so pressing another target moves the existing pop-up rather than creating a new
 * one. A named timer hides the pop-up five seconds after the press, and starting a drag hides it
 * at once.
 */
using System;
using UnityEngine;

public class Hint : MonoBehaviour
{
    /// <summary>
    /// Passed through to HintBehaviour. Any value of 1 or more gives the pop-up its own panel.
    /// </summary>
    [Range(0, 4)]
    public int SkipClipDepth = 0;
    /// <summary>
    /// Timer key used when scheduling HideHint. Hints that share a name share one countdown.
    /// </summary>
    public string TimerName = "hint";
    public string Text = string.Empty;
    private static HintBehaviour _hint = null;
    private UIWidget _target = null;

    private void Awake()
    {
        _target = GetComponent<UIWidget>();
    }

    private void OnPress(bool isPressed)
    {
        // Nothing happens without a widget on this object or with empty text. Releasing the press
        // does nothing either.
        if (_target == null || string.IsNullOrEmpty(Text))
            return;

        if (isPressed)
        {
            if (_hint == null)
                _hint = HintBehaviour.Create(_target, Text, SkipClipDepth);
            else
                _hint.UpdateHint(_target, Text, SkipClipDepth);

            SetHideTime(5.0f);
        }
    }

    public void HideHint()
    {
        if (_hint == null)
            return;

        HintBehaviour.Hide(_hint);
        _hint = null;
    }


    private void SetHideTime(float hideTime)
    {
        if (hideTime > 0)
        {
            Helper.StopWait(TimerName);
            Helper.Wait(hideTime, HideHint, TimerName, false);
        }
    }

    private void OnDisable()
    {
        if (_hint == null)
            return;

        UnityEngine.Object.Destroy(_hint.gameObject);
    }

    private void OnDragStart()
    {
        if (_hint == null)
            return;

        // Hiding returns the pop-up to the pool, and clearing the static reference makes the next
        // press create one again.
        HintBehaviour.Hide(_hint);
        _hint = null;
    }
}
