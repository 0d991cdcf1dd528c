/*
 * Keeps a selected count between a minimum and a maximum for a slider with minus and plus buttons
 * and a text field. Slider drags, thumb releases, slider clicks, typing, button clicks and
 * held-button repeats all end in SetSelectedCount. That method clamps the count, moves the slider,
 * rewrites the text and then runs the owner's action. Init must run first to set the limits and
 * the action. Dispose is also hooked to the parent's Cleaned event; it stops any repeat and drops
 * the action.
 */
using System;
using System.Collections;
using EZData;
using UnityEngine;

/// <summary>
/// A count chosen with a slider, minus and plus buttons (held ones repeat) and an input field,
/// kept between the minimum and the maximum; the owner's action runs on every change.
/// </summary>
public class SliderContext : Context, ISliderContext
{
    /// <summary>
    /// After a button is pressed, the first repeat step comes after half a second, and each later
    /// step comes a tenth of a second after the one before.
    /// </summary>
    public const float RepeatDelay = 0.5f;
    public const float RepeatInterval = 0.1f;

    private readonly Property<float> _privateSliderValueProperty = new Property<float>();
    private readonly Property<string> _privateSelectedCountTextProperty = new Property<string>();
    private readonly Property<string> _privateMaxCountTextProperty = new Property<string>();
    private long _selectedCount;
    private long _minNumber;
    private string _maxValueFormat = "{0}";
    private Action _onSliderUpdateAction;
    /// <summary>
    /// Set while SetSelectedCount or ClearInput write the properties, so that the change handlers
    /// ignore these writes and don't feed them back in.
    /// </summary>
    private bool _updating;
    /// <summary>
    /// True while the thumb is being dragged. During the drag, slider moves that land on the
    /// current count are skipped.
    /// </summary>
    private bool _thumbPressed;
    /// <summary>
    /// The running repeat coroutine, kept so that StopRepeat can stop it.
    /// </summary>
    private IEnumerator _repeat;

    public SliderContext()
    {
        SliderValueProperty.OnChange += SliderValueChanged;
        SelectedCountTextProperty.OnChange += SelectedCountTextChanged;
    }

    public Property<float> SliderValueProperty { get { return _privateSliderValueProperty; } }

    /// <summary>
    /// The slider's position from 0 (minimum) to 1 (maximum).
    /// </summary>
    public float SliderValue
    {
        get { return SliderValueProperty.GetValue(); }
        set { SliderValueProperty.SetValue(value); }
    }

    /// <summary>
    /// The input field's text.
    /// </summary>
    public Property<string> SelectedCountTextProperty { get { return _privateSelectedCountTextProperty; } }

    public Property<string> MaxCountTextProperty { get { return _privateMaxCountTextProperty; } }
    public string MaxCountText
    {
        get { return MaxCountTextProperty.GetValue(); }
        set { MaxCountTextProperty.SetValue(value); }
    }

    public long SelectedCount
    {
        get { return _selectedCount; }
    }

    /// <summary>
    /// The count kept within the limits, also when the maximum fell below it.
    /// </summary>
    public long SelectedCountClamped
    {
        get { return Clamp(_selectedCount); }
    }

    public long MaxNumber { get; private set; }

    public void Init(long currentNumber, long maxNumber, long minNumber, DynamicControl parent, Action onSliderUpdateAction, string maxValueFormat = "{0}")
    {
        _onSliderUpdateAction = onSliderUpdateAction;
        // An empty format falls back to "{0}", which shows the plain number.
        _maxValueFormat = string.IsNullOrEmpty(maxValueFormat) ? "{0}" : maxValueFormat;
        _minNumber = minNumber;
        if (parent != null)
        {
            parent.Cleaned += Dispose;
        }
        // The maximum is set before the count, so the starting count is clamped against the new
        // limits.
        SetMaxCount(maxNumber);
        SetSelectedCount(currentNumber);
    }

    public void SetMaxCount(long max)
    {
        MaxNumber = max;
        MaxCountText = string.Format(_maxValueFormat, max);
        // Lowering the maximum below the current count pulls the count down and runs the owner's
        // action. Raising the maximum leaves the count as it is.
        if (_selectedCount > max)
        {
            SetSelectedCount(max);
        }
    }

    public long GetMaxCount()
    {
        return MaxNumber;
    }

    public void SetMaxSliderValue()
    {
        SetSelectedCount(MaxNumber);
    }

    public void ClearSelected()
    {
        SetSelectedCount(_minNumber);
    }

    public void ClearInput()
    {
        // Empties the field without the empty text being parsed; the selected count does not
        // change.
        _updating = true;
        SelectedCountTextProperty.SetValue(string.Empty);
        _updating = false;
    }

    public void SetSelectedCount(long count)
    {
        // The maximum is applied first and the minimum second, so if the maximum is below the
        // minimum the count becomes the minimum.
        count = Clamp(count);
        _updating = true;
        _selectedCount = count;
        long range = MaxNumber - _minNumber;
        // For example, with a minimum of 1 and a maximum of 11, a count of 6 gives a range of 10
        // and a slider value of 0.5. A range of zero or less puts the slider at 0.
        SliderValue = range > 0 ? (float)(count - _minNumber) / range : 0f;
        SelectedCountTextProperty.SetValue(count.ToString());
        _updating = false;
        if (_onSliderUpdateAction != null)
        {
            _onSliderUpdateAction();
        }
    }

    public void MinusClick()
    {
        SetSelectedCount(_selectedCount - 1);
    }

    public void PlusClick()
    {
        SetSelectedCount(_selectedCount + 1);
    }

    public void MinusPressStart()
    {
        StartRepeat(-1);
    }

    public void MinusPressEnd()
    {
        StopRepeat();
    }

    public void PlusPressStart()
    {
        StartRepeat(1);
    }

    public void PlusPressEnd()
    {
        StopRepeat();
    }

    public void SliderClick()
    {
        // A click on the slider bar takes the count at the slider's current position.
        SetSelectedCount(CountAt(SliderValue));
    }

    public void ThumbPressStart()
    {
        _thumbPressed = true;
    }

    public void ThumbPressEnd()
    {
        _thumbPressed = false;
        // Releasing the thumb snaps the slider to the position of a whole count and runs the
        // action, even if the count is unchanged.
        SetSelectedCount(CountAt(SliderValue));
    }

    public void Dispose()
    {
        StopRepeat();
        _onSliderUpdateAction = null;
        _thumbPressed = false;
    }

    private long Clamp(long count)
    {
        if (count > MaxNumber)
        {
            count = MaxNumber;
        }
        if (count < _minNumber)
        {
            count = _minNumber;
        }
        return count;
    }

    private long CountAt(float sliderValue)
    {
        // Turns a 0 to 1 position back into a count, rounding to the nearest. With a minimum of 1
        // and a maximum of 11, a position of 0.46 gives 1 + round(4.6) = 6. Positions outside 0 to
        // 1 are clamped first, and Math.Round rounds halves to the even number.
        return _minNumber + (long)Math.Round(Mathf.Clamp01(sliderValue) * (MaxNumber - _minNumber));
    }

    /// <summary>
    /// A drag of the slider: the count follows while the thumb is held.
    /// </summary>
    private void SliderValueChanged()
    {
        if (_updating)
        {
            return;
        }
        long count = CountAt(SliderValue);
        // While the thumb is held, moves within the same count are skipped, so the action runs
        // only when the count changes. Without a held thumb, every slider change is snapped to a
        // whole count.
        if (_thumbPressed && count == _selectedCount)
        {
            return;
        }
        SetSelectedCount(count);
    }

    /// <summary>
    /// Typing in the field: a number is taken (within the limits), anything else is ignored.
    /// </summary>
    private void SelectedCountTextChanged()
    {
        if (_updating)
        {
            return;
        }
        long count;
        // Text that isn't a number leaves the count as it is. A number outside the limits is
        // clamped, and the field is rewritten with the clamped value.
        if (long.TryParse(SelectedCountTextProperty.GetValue(), out count))
        {
            SetSelectedCount(count);
        }
    }

    private void StartRepeat(int step)
    {
        // Any earlier repeat is stopped first, so only one repeat runs at a time.
        StopRepeat();
        // Without a PanelManager instance there is nothing to run the coroutine, so holding a
        // button does not repeat. The click handlers still step the count.
        if (PanelManager.Instance == null)
        {
            return;
        }
        _repeat = Repeat(step);
        PanelManager.Instance.StartCoroutine(_repeat);
    }

    private void StopRepeat()
    {
        if (_repeat != null && PanelManager.Instance != null)
        {
            PanelManager.Instance.StopCoroutine(_repeat);
        }
        _repeat = null;
    }

    private IEnumerator Repeat(int step)
    {
        // The first step comes only after the delay, so a short press changes the count only
        // through the click.
        yield return new WaitForSeconds(RepeatDelay);
        // Runs until StopRepeat stops it. At a limit it keeps setting the clamped value and runs
        // the owner's action on every interval.
        while (true)
        {
            SetSelectedCount(_selectedCount + step);
            yield return new WaitForSeconds(RepeatInterval);
        }
    }
}
