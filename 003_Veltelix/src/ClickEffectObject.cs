/*
 * Shows Effect only while pressed and Enabled, and shows Hover only while hovered and not pressed,
 * so this code never shows both at once.
 */
using UnityEngine;

public class ClickEffectObject : ClickEffectBase<GameObject>
{
    [HideInInspector]
    public bool Enabled = true;

    protected override void UpdateState()
    {
        if (Effect != null)
        {
            Effect.SetActive(HasFlag(EffectState.Pressed) && Enabled);
        }
        if (Hover != null)
        {
            Hover.SetActive(!HasFlag(EffectState.Pressed) && HasFlag(EffectState.Hover));
        }
    }
}
