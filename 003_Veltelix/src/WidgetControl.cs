using System.Collections;
using EZData;
using UnityEngine;

/// <summary>
/// A scene widget that slides in and out: showing moves its movable part (bound by the scene) to
/// GetShowPosition, hiding to GetHidePosition, over TweenDuration seconds.
/// </summary>
public class WidgetControl : Control
{
    public const float TweenDuration = 0.3f;

    private readonly Property<GameObject> _privatePanelMovableProperty = new Property<GameObject>();
    private IEnumerator _tween;

    public Property<GameObject> PanelMovableProperty
    {
        get { return _privatePanelMovableProperty; }
    }

    /// <summary>
    /// The part of the widget that slides.
    /// </summary>
    public GameObject PanelMovable
    {
        get { return PanelMovableProperty.GetValue(); }
        set { PanelMovableProperty.SetValue(value); }
    }

    private Vector3 WidgetPosition
    {
        // Without a movable part, the position reads as zero and writes are dropped.
        get { return PanelMovable ? PanelMovable.transform.localPosition : Vector3.zero; }
        set
        {
            if (PanelMovable)
            {
                PanelMovable.transform.localPosition = value;
            }
        }
    }

    public override bool Visible
    {
        get { return base.Visible; }
        set
        {
            bool oldValue = base.Visible;
            base.Visible = value;
            // The widget slides only on a real change, so setting the same value again starts no
            // tween.
            if (oldValue != value)
            {
                ToggleVisible(value);
            }
        }
    }

    /// <summary>
    /// Both default positions are zero, so a subclass that overrides neither never moves.
    /// </summary>
    protected virtual Vector3 GetShowPosition()
    {
        return Vector3.zero;
    }

    protected virtual Vector3 GetHidePosition()
    {
        return Vector3.zero;
    }

    /// <summary>
    /// Slides the widget to its show or hide position.
    /// </summary>
    protected void ToggleVisible(bool visible)
    {
        // Any running slide stops first. The new one starts from wherever the old one stopped.
        CleanTween();
        Vector3 target = visible ? GetShowPosition() : GetHidePosition();
        // Without CoreBase.Instance there is nothing to run the coroutine, so the widget jumps
        // straight to the target.
        if (CoreBase.Instance == null)
        {
            WidgetPosition = target;
            return;
        }
        _tween = Tween(WidgetPosition, target);
        CoreBase.Instance.StartCoroutine(_tween);
    }

    protected void ResetToShowPosition()
    {
        CleanTween();
        WidgetPosition = GetShowPosition();
    }

    protected void ResetToHidePosition()
    {
        CleanTween();
        WidgetPosition = GetHidePosition();
    }

    protected void CleanTween()
    {
        if (_tween != null && CoreBase.Instance != null)
        {
            CoreBase.Instance.StopCoroutine(_tween);
        }
        _tween = null;
    }

    private IEnumerator Tween(Vector3 from, Vector3 to)
    {
        float time = 0f;
        while (time < TweenDuration)
        {
            // The fraction grows with elapsed time. After 0.15 s of 0.3 s the widget is halfway.
            WidgetPosition = Vector3.Lerp(from, to, time / TweenDuration);
            yield return null;
            time += Time.deltaTime;
        }
        // Sets the exact target, because the last loop step can stop short of it.
        WidgetPosition = to;
        // Cleared so that CleanTween has nothing left to stop.
        _tween = null;
    }
}
