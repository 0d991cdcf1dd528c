/*
 * Switches the Effect widget to PressShader while pressed and back to DefaultShader otherwise.
 */
using UnityEngine;

public class ClickEffectSetShader : ClickEffectBase<UIWidget>
{
    public Shader DefaultShader;
    public Shader PressShader;

    protected override void UpdateState()
    {
        Effect.shader = HasFlag(EffectState.Pressed) ? PressShader : DefaultShader;
    }
}
