/// <summary>
/// A column whose height follows its content: its children are stacked one under another and its
/// preferable height is the sum of the heights of the visible ones (a flexible child counts 0). The
/// width is fixed, or flexible when 0.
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
                height += control.PreferableSize.Y;
            }
            return new Point(_width, height);
        }
    }
}
