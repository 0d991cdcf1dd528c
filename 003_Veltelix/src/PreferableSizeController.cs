using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Sits on a control prefab's root and tells the control's preferable size: each side is a
/// constant, a widget's size, the bounds of the widgets under the root, or flexible (0). A side
/// may name a parameter (set by the control) that switches it to its alternative size.
/// </summary>
public class PreferableSizeController : MonoBehaviour
{
    public enum SizeType
    {
        Bounds,
        Const,
        Widget,
        Flexible
    }

    [Serializable]
    public class Size
    {
        public SizeType Type = SizeType.Bounds;
        public int Const;
        public UIWidget Widget;
        /// <summary>
        /// While this parameter is true, Alternative is used instead.
        /// </summary>
        public string Parameter;
        public Size Alternative;
    }

    public Size Width = new Size();
    public Size Height = new Size();

    private readonly Dictionary<string, bool> _parameters = new Dictionary<string, bool>();

    public void SetParameter(string parameter, bool value)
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
        bool parameter;
        while (size.Alternative != null && !string.IsNullOrEmpty(size.Parameter) && _parameters.TryGetValue(size.Parameter, out parameter) && parameter)
        {
            size = size.Alternative;
        }
        switch (size.Type)
        {
            case SizeType.Const:
                return size.Const;
            case SizeType.Widget:
                UIWidget widget = size.Widget ? size.Widget : control.UIWidget;
                if (!widget)
                {
                    return 0;
                }
                return width ? widget.width : widget.height;
            case SizeType.Flexible:
                return 0;
            default:
                return Mathf.RoundToInt(boundsSize);
        }
    }
}
