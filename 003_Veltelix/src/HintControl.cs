using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Tap hints of a block: targets are registered with their tap handler; a tap makes the target
/// active and runs the handler, which gives the text with SetData; the hint then shows over the
/// parent object, pointing at the target, and hides after the target's time. One hint at a time.
/// </summary>
public class HintControl
{
    private readonly GameObject _parent;
    private readonly int _depth;
    private readonly List<HintTarget> _targets = new List<HintTarget>();
    private HintContent _content;
    private int _nextId;
    private readonly string _timerName;
    private static int _controlsCount;

    public HintControl(GameObject parent, int depth = 0)
    {
        _parent = parent;
        _depth = depth;
        _timerName = "HintControl" + (_controlsCount++);
    }

    public List<HintTarget> Targets
    {
        get { return _targets; }
    }

    /// <summary>
    /// The target tapped last.
    /// </summary>
    public HintTarget ActiveTarget { get; private set; }

    public bool IsVisible
    {
        get { return _content != null; }
    }

    /// <summary>
    /// Registers a target; a tap on pressTarget (the target itself when null) shows its hint. An id
    /// below 0 gets the next free one.
    /// </summary>
    public HintTarget RegisterTarget(GameObject target, GameObject pressTarget, DynamicControl owner, Action click, Action hide = null, float hideTime = 5f, int id = -1, int width = -1)
    {
        HintTarget hintTarget = AddTarget(target, owner, click, hide, hideTime, id, width);
        GameObject listened = pressTarget ? pressTarget : target;
        if (listened)
        {
            HintTargetListener listener = listened.GetComponent<HintTargetListener>() ?? listened.AddComponent<HintTargetListener>();
            listener.Add(this, hintTarget);
        }
        return hintTarget;
    }

    /// <summary>
    /// Registers a target whose taps come from elsewhere (a bound HintTargetContext).
    /// </summary>
    public HintTarget AddTarget(GameObject target, DynamicControl owner, Action click, Action hide = null, float hideTime = 5f, int id = -1, int width = -1)
    {
        var hintTarget = new HintTarget
        {
            Id = id >= 0 ? id : _nextId,
            Target = target,
            Owner = owner,
            Click = click,
            Hide = hide,
            HideTime = hideTime,
            Width = width
        };
        _nextId = Math.Max(_nextId, hintTarget.Id) + 1;
        _targets.Add(hintTarget);
        return hintTarget;
    }

    /// <summary>
    /// A tap on a target: it becomes active and its handler runs.
    /// </summary>
    public void Show(HintTarget target)
    {
        if (!_targets.Contains(target))
        {
            return;
        }
        Hide();
        ActiveTarget = target;
        if (target.Click != null)
        {
            target.Click();
        }
    }

    /// <summary>
    /// Shows the hint of the active target with the data's "text" (and "offset").
    /// </summary>
    public void SetData(PanelData data)
    {
        if (ActiveTarget == null || data == null)
        {
            return;
        }
        HideContent();
        ActiveTarget.Text = data.Get<string>("text");
        ActiveTarget.Offset = data.Get<Vector3>("offset");
        if (!_parent || string.IsNullOrEmpty(ActiveTarget.Text))
        {
            return;
        }
        _content = IoCSetup.Resolve<HintContent>(_depth, ActiveTarget);
        _content.Show(_parent);
        if (ActiveTarget.HideTime > 0)
        {
            Helper.StopWait(_timerName);
            Helper.Wait(ActiveTarget.HideTime, Hide, _timerName, false);
        }
    }

    /// <summary>
    /// Hides the hint; the active target's hide handler runs.
    /// </summary>
    public void Hide()
    {
        Helper.StopWait(_timerName);
        bool wasVisible = HideContent();
        HintTarget target = ActiveTarget;
        if (wasVisible && target != null && target.Hide != null)
        {
            target.Hide();
        }
    }

    public void HideHint()
    {
        Hide();
    }

    /// <summary>
    /// Listens again to the targets whose objects were built anew.
    /// </summary>
    public void UpdateEvents()
    {
        foreach (HintTarget target in _targets)
        {
            if (!target.Target)
            {
                continue;
            }
            HintTargetListener listener = target.Target.GetComponent<HintTargetListener>();
            if (listener != null)
            {
                listener.Add(this, target);
            }
        }
    }

    public void UnregisterAllTargets()
    {
        Hide();
        foreach (HintTarget target in _targets)
        {
            HintTargetListener listener = target.Target ? target.Target.GetComponent<HintTargetListener>() : null;
            if (listener != null)
            {
                listener.Remove(this);
            }
        }
        _targets.Clear();
        ActiveTarget = null;
    }

    public void Clean()
    {
        UnregisterAllTargets();
        _nextId = 0;
    }

    private bool HideContent()
    {
        if (_content == null)
        {
            return false;
        }
        _content.Clean();
        _content = null;
        return true;
    }
}

/// <summary>
/// Put on a hint target's object: a tap (NGUI's OnClick) shows the hint of the target.
/// </summary>
public class HintTargetListener : MonoBehaviour
{
    private readonly List<KeyValuePair<HintControl, HintTarget>> _targets = new List<KeyValuePair<HintControl, HintTarget>>();

    public void Add(HintControl control, HintTarget target)
    {
        Remove(control, target);
        _targets.Add(new KeyValuePair<HintControl, HintTarget>(control, target));
    }

    public void Remove(HintControl control, HintTarget target = null)
    {
        _targets.RemoveAll(pair => pair.Key == control && (target == null || pair.Value == target));
    }

    private void OnClick()
    {
        foreach (KeyValuePair<HintControl, HintTarget> pair in _targets.ToArray())
        {
            pair.Key.Show(pair.Value);
        }
    }
}
