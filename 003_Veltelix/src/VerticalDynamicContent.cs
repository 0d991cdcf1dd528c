/// <summary>
/// A column whose height follows its content: its children are stacked one under another and its
/// preferable height is the sum of the heights of the visible ones; with a flexible child (a scroll)
/// the column takes the height it is given. The width is fixed, or flexible when 0.
/// </summary>
public class VerticalDynamicContent : DynamicControl
{
    protected int _width;

    public VerticalDynamicContent(string prefabName = null, int width = 0) : base(prefabName)
    {
        _width = width;
        _layoutType = LayoutType.Vertical;
        IsFlexibleWidth = width == 0;
    }

    public override Point PreferableSize
    {
        get
        {
            if (!Instance)
            {
                return new Point();
            }
            int height = ChildsTopPadding;
            for (int i = 0, cnt = _childs.Count; i < cnt; i++)
            {
                DynamicControl control = _childs[i];
                if (!control.IsCreated || !control.Visible || !control.WeakVisible || control.Fullscreen || control.ExcludeFromLayout)
                {
                    continue;
                }
                int childHeight = control.PreferableSize.Y;
                if (childHeight == 0)
                {
                    return new Point(_width, 0);
                }
                height += childHeight;
            }
            return new Point(_width, height);
        }
    }
}
