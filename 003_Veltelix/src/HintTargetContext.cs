using System;
using EZData;
using UnityEngine;

/// <summary>
/// The hint of one bound element (an icon with a bonus, a price): the prefab binds the element's
/// tap to Click and its visibility to Enabled; Register ties it to the block's HintControl.
/// </summary>
public class HintTargetContext : Context
{
    private readonly Property<bool> _privateEnabledProperty = new Property<bool>();
    private readonly Property<GameObject> _privateTargetProperty = new Property<GameObject>();
    private HintControl _hint;
    private HintTarget _target;

    public HintTargetContext(bool enabled)
    {
        Enabled = enabled;
    }

    public Property<bool> EnabledProperty { get { return _privateEnabledProperty; } }
    public bool Enabled
    {
        get { return EnabledProperty.GetValue(); }
        set { EnabledProperty.SetValue(value); }
    }

    /// <summary>
    /// The element the hint points at (bound by the prefab).
    /// </summary>
    public Property<GameObject> TargetProperty { get { return _privateTargetProperty; } }
    public GameObject Target
    {
        get { return TargetProperty.GetValue(); }
        set { TargetProperty.SetValue(value); }
    }

    public void Register(HintControl hint, DynamicControl owner, Action click, Action hide = null, float hideTime = 5f, int id = -1, int width = -1)
    {
        _hint = hint;
        GameObject target = Target ? Target : (owner != null ? owner.Instance : null);
        _target = hint.AddTarget(target, owner, click, hide, hideTime, id, width);
    }

    /// <summary>
    /// A tap on the element: shows its hint while it is enabled.
    /// </summary>
    public void Click()
    {
        if (!Enabled || _hint == null || _target == null)
        {
            return;
        }
        if (Target)
        {
            _target.Target = Target;
        }
        _hint.Show(_target);
    }
}
