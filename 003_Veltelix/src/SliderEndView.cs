/*
 * Keeps an end-cap widget at the moving edge of a progress bar's filler and crops it while the
 * filled part is narrower than the cap. Start sets an initial crop and then forces a full Update
 * by resetting the stored value. After that, Update acts only when the bar's value changes, and it
 * mirrors the cap for right-to-left fills. ExecuteInEditMode makes this run in the editor as well.
 */
using UnityEngine;

[ExecuteInEditMode]
public class SliderEndView : MonoBehaviour
{
    public UISlider ProgressBar;
    public UIWidget ProgressBarFiller;

    private UIWidget widget;
    private float _lastValue;
    /// <summary>
    /// Gap in units between the fill edge and the cap, signed by the fill direction.
    /// </summary>
    private float _xoffset = 2;

    private void Start()
    {
        if (!ProgressBar || !ProgressBarFiller)
        {
            return;
        }

        widget = GetComponent<UIWidget>();

        if (!widget)
        {
            return;
        }

        _lastValue = ProgressBar.value;
        float value = ProgressBarFiller.width * _lastValue;

        if (value < widget.width)
        {
            // The crop keeps the right part of the cap. For example, a filled width of 30 on a
            // 60-wide cap gives (0.5, 0, 1, 1), which shows the right half.
            widget.drawRegion = new Vector4(1 - value / widget.width, 0, 1, 1);
        }
        else
        {
            widget.drawRegion = new Vector4(0, 0, 1, 1);
        }

        // -1 lies outside the slider's 0..1 range, so the Update call that follows sees a change.
        _lastValue = -1f;
        Update();
    }

    private void Update()
    {
        if (!ProgressBar || !ProgressBarFiller || !widget)
        {
            return;
        }

        // Work is skipped unless the value changed; Start resets the last value so its call runs.
        if (Mathf.Approximately(_lastValue, ProgressBar.value))
        {
            return;
        }

        if (widget == null)
        {
            widget = GetComponent<UIWidget>();
        }

        if (widget == null)
        {
            return;
        }

        // Only RightToLeft counts as reversed. Every other fill direction is handled as left to
        // right.
        int xdirection = ProgressBar.fillDirection == UIProgressBar.FillDirection.RightToLeft ? -1 : 1;
        _lastValue = ProgressBar.value;
        if (xdirection == -1) // if right
        {
            // value2 is the unfilled width. For example, a filler 200 wide at value 0.3 gives 140,
            // which leaves 60 filled.
            float value2 = ProgressBarFiller.width * (1f - _lastValue);
            // A negative x scale mirrors the cap so that it faces the opposite fill direction.
            transform.localScale = new Vector3(-1, 1, 1);

            if (ProgressBarFiller.width - value2 < widget.width)
            {
                widget.drawRegion = new Vector4(1 - (ProgressBarFiller.width - value2) / widget.width, 0, 1, 1);
            }
            else
            {
                widget.drawRegion = new Vector4(0, 0, 1, 1);
            }
            // x is the filler's x plus the unfilled width minus 2, truncated to an integer. For
            // example, filler x 0 with value2 140 gives 138.
            transform.localPosition = new Vector3(
                (int)(ProgressBarFiller.transform.localPosition.x + value2 + _xoffset * xdirection), 
                ProgressBarFiller.transform.localPosition.y, 
                0);
        }
        else
        {
            float value2 = ProgressBarFiller.width * _lastValue;

            if (value2 < widget.width)
            {
                widget.drawRegion = new Vector4(1 - value2 / widget.width, 0, 1, 1);
            }
            else
            {
                widget.drawRegion = new Vector4(0, 0, 1, 1);
            }
            // x is the filler's x plus the filled width plus 2. For example, filler x 0, width 200
            // and value 0.3 give 62.
            transform.localPosition = new Vector3(
                (int)(ProgressBarFiller.transform.localPosition.x + value2 + _xoffset * xdirection), 
                ProgressBarFiller.transform.localPosition.y, 
                0);
        }
    }
}
