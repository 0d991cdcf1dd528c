using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Sits on a control prefab's root and tells the control's preferable size: each side is a
/// constant, a widget's size, the bounds of the widgets under the root, a formula of the control's
/// parameters, or flexible (0). A side
/// may name a parameter set by the control: while it is on (not 0) the side takes its alternative
/// size, or, without an alternative, the parameter's value is added to it.
/// </summary>
public class PreferableSizeController : MonoBehaviour
{
    public enum SizeType
    {
        Bounds,
        Const,
        Widget,
        Flexible,
        Formula
    }

    [Serializable]
    public class Size
    {
        public SizeType Type = SizeType.Bounds;
        public int Const;
        public UIWidget Widget;
        /// <summary>
        /// The size formula of the Formula type (see PreferableSizeFunctions).
        /// </summary>
        public string Formula;
        public string Parameter;
        public Size Alternative;
    }

    public Size Width = new Size();
    public Size Height = new Size();

    private readonly Dictionary<string, float> _parameters = new Dictionary<string, float>();

    private void Awake()
    {
        Register(Width);
        Register(Height);
    }

    private static void Register(Size size)
    {
        for (; size != null; size = size.Alternative)
        {
            if (size.Type == SizeType.Formula)
            {
                PreferableSizeFunctions.Register(size.Formula);
            }
        }
    }

    public void SetParameter(string parameter, bool value)
    {
        _parameters[parameter] = value ? 1f : 0f;
    }

    public void SetParameter(string parameter, float value)
    {
        _parameters[parameter] = value;
    }

    public Point GetSize(DynamicControl control)
    {
        Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(control.Instance.transform);
        return new Point(GetSide(Width, control, bounds.size.x, true), GetSide(Height, control, bounds.size.y, false));
    }

    private int GetSide(Size size, DynamicControl control, float boundsSize, bool width)
    {
        float parameter = 0f;
        while (size.Alternative != null && GetParameter(size, out parameter) && parameter != 0f)
        {
            size = size.Alternative;
        }
        int added = size.Alternative == null && GetParameter(size, out parameter) ? Mathf.RoundToInt(parameter) : 0;
        switch (size.Type)
        {
            case SizeType.Const:
                return size.Const + added;
            case SizeType.Widget:
                UIWidget widget = size.Widget ? size.Widget : control.UIWidget;
                if (!widget)
                {
                    return added;
                }
                return (width ? widget.width : widget.height) + added;
            case SizeType.Flexible:
                return 0;
            case SizeType.Formula:
                return Mathf.RoundToInt(PreferableSizeFunctions.Evaluate(size.Formula, _parameters)) + added;
            default:
                return Mathf.RoundToInt(boundsSize) + added;
        }
    }

    private bool GetParameter(Size size, out float value)
    {
        value = 0f;
        return !string.IsNullOrEmpty(size.Parameter) && _parameters.TryGetValue(size.Parameter, out value);
    }
}
