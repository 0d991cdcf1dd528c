/*
 * Keeps a second foreground widget, mFG2, in step with the slider's value after the base slider
 * has refreshed. A Filled sprite gets its fill direction, inversion and amount set. Any other
 * widget has its draw region cut to the value along the slider's axis.
 */
using UnityEngine;

public class AnimatedProgressBar : UISlider
{
    [HideInInspector]
	[SerializeField] 
	protected UIWidget mFG2;

    public override void ForceUpdate()
    {
        base.ForceUpdate();
        if (mFG2 != null)
        {
            var sprite = mFG2 as UISprite;
            if (isHorizontal)
            {
                if (sprite != null && (sprite.type == UISprite.Type.Filled))
                {
                    sprite.fillDirection = UISprite.FillDirection.Horizontal;
                    sprite.invert = isInverted;
                    sprite.fillAmount = value;
                }
                else
                {
                    // Draw regions are (left, bottom, right, top) in 0..1. For example, value 0.3
                    // inverted gives (0.7, 0, 1, 1), which shows only the right 30%.
                    mFG2.drawRegion = isInverted ? new Vector4(1f - value, 0f, 1f, 1f) : new Vector4(0f, 0f, value, 1f);
                }
            }
            else
            {
                if (sprite != null && (sprite.type == UISprite.Type.Filled))
                {
                    sprite.fillDirection = UISprite.FillDirection.Vertical;
                    sprite.invert = isInverted;
                    sprite.fillAmount = value;
                }
                else
                {
                    // Vertical works the same way on y: value 0.3 gives (0, 0, 1, 0.3), or (0,
                    // 0.7, 1, 1) when inverted.
                    mFG2.drawRegion = isInverted ? new Vector4(0f, 1f - value, 1f, 1f) : new Vector4(0f, 0f, 1f, value);
                }
            }
        }
    }
}
