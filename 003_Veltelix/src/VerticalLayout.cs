/*
 * Vertical layout control that is flexible in both directions. Before the base builds it, the
 * control sets the widget pivot from its anchor: Top and GameTop give top, Center gives center,
 * and Bottom and GameBottom give bottom.
 */
using UnityEngine;
public class VerticalLayout : BaseLayout
{
    private readonly VerticalAnchor _anchor;

    public VerticalLayout(VerticalAnchor anchor = VerticalAnchor.Center, string prefabName = "LayoutControl") : base(prefabName)
    {
        _layoutType = LayoutType.Vertical;
        _anchor = anchor;
        IsFlexibleWidth = true;
        IsFlexibleHeight = true;
    }

    protected override void CreateControls()
    {
        // Any other anchor value leaves the pivot as it was.
        switch (_anchor)
        {
            case VerticalAnchor.Top:
            case VerticalAnchor.GameTop:
                UIWidget.pivot = UIWidget.Pivot.Top;
            break;
            case VerticalAnchor.Center:
                UIWidget.pivot = UIWidget.Pivot.Center;
            break;
            case VerticalAnchor.Bottom:
            case VerticalAnchor.GameBottom:
                UIWidget.pivot = UIWidget.Pivot.Bottom;
            break;
        }

        // The base builds the layout only after the pivot has been chosen.
        base.CreateControls();
    }
}
