/// <summary>
/// A row that fills its parent in both directions; its children take its full height unless they
/// ask for less.
/// </summary>
public class FlexibleHorizontalLayout : HorizontalLayout
{
    public FlexibleHorizontalLayout() : base(HorizontalAnchor.Center, "LayoutControl")
    {
        IsFlexibleHeight = true;
    }

    public override Point PreferableSize
    {
        get { return new Point(); }
    }
}
