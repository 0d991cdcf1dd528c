/// <summary>
/// A row: its children are placed side by side at their preferable widths (flexible ones share
/// what is left), starting at the left edge, in the middle or at the right edge as the anchor says.
/// Its width is flexible; its height is that of its tallest child.
/// </summary>
public class HorizontalLayout : BaseLayout
{
    protected readonly HorizontalAnchor _anchor;

    public HorizontalLayout(HorizontalAnchor anchor = HorizontalAnchor.Center, string path = "LayoutControl") : base(path)
    {
        _layoutType = LayoutType.Horizontal;
        _anchor = anchor;
        IsFlexibleWidth = true;
    }

    protected override void CreateControls()
    {
        // The pivot decides where the row starts; it is set before the children are created so
        // they lay out against it.
        switch (_anchor)
        {
            case HorizontalAnchor.Left:
                UIWidget.pivot = UIWidget.Pivot.Left;
                break;
            case HorizontalAnchor.Center:
                UIWidget.pivot = UIWidget.Pivot.Center;
                break;
            case HorizontalAnchor.Right:
                UIWidget.pivot = UIWidget.Pivot.Right;
                break;
        }
        base.CreateControls();
    }

    public override Point PreferableSize
    {
        get
        {
            if (!Instance)
            {
                return new Point();
            }
            int height = 0;
            for (int i = 0, cnt = _childs.Count; i < cnt; i++)
            {
                DynamicControl control = _childs[i];
                if (!control.IsCreated || !control.Visible || !control.WeakVisible || control.ExcludeFromLayout)
                {
                    continue;
                }
                height = System.Math.Max(height, control.PreferableSize.Y);
            }
            return new Point(0, height);
        }
    }
}
