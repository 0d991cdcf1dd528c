/// <summary>
/// A row as wide as its content (the sum of its children's widths), so the layout around it can
/// centre it; with a flexible child the row takes the width it is given.
/// </summary>
public class HorizontalCenterLayout : HorizontalLayout
{
    public HorizontalCenterLayout(HorizontalAnchor anchor = HorizontalAnchor.Center, string path = "LayoutControl") : base(anchor, path)
    {
        IsFlexibleWidth = false;
    }

    public override Point PreferableSize
    {
        get
        {
            Point size = base.PreferableSize;
            int width = 0;
            for (int i = 0, cnt = _childs.Count; i < cnt; i++)
            {
                DynamicControl control = _childs[i];
                if (!control.IsCreated || !control.Visible || !control.WeakVisible || control.ExcludeFromLayout)
                {
                    continue;
                }
                int childWidth = control.PreferableSize.X;
                if (childWidth == 0)
                {
                    return new Point(0, size.Y);
                }
                width += childWidth;
            }
            return new Point(width, size.Y);
        }
    }
}
