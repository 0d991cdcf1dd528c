/*
 * Tracks hover and press as bit flags and calls the subclass's UpdateState after every change, so
 * the subclass can show its T objects to match. Start applies the first state, and enabling the
 * component clears any pressed flag.
 */
using System;
using UnityEngine;

public abstract class ClickEffectBase<T> : MonoBehaviour where T : UnityEngine.Object
{
    public T Effect;
    public T Hover;

    [Flags]
    protected enum EffectState
    {
        None = 0,
        Hover = 1,
        Pressed = 2
    }

    protected EffectState State;

    protected virtual void Start()
    {
        UpdateState();
    }

    private void OnEnable() 
    {
        // Clears a Pressed flag left over from before the component was disabled.
        OnPress(false);
    }

    protected abstract void UpdateState();

    protected virtual void OnHover(bool isOver)
    {
        SetState(isOver, EffectState.Hover);
        UpdateState();
    }

    protected virtual void OnPress(bool isPressed)
    {
        SetState(isPressed, EffectState.Pressed);
        UpdateState();
    }

    protected void SetState(bool value, EffectState enumValue)
    {
        // To clear a flag, it is first ORed in and then XORed out, so the bit ends at 0 whether or
        // not it was set. For example, Hover|Pressed with Pressed cleared gives Hover.
        State = (value) ? (State | enumValue) : ((State | enumValue) ^ enumValue);
    }

    protected bool HasFlag(EffectState enumValue)
    {
        // True only when every bit of enumValue is set. Passing None always returns true.
        return ((State & enumValue) == enumValue);
    }
}
