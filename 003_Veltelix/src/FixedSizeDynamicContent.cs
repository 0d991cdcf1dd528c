/// <summary>
/// Dynamic control from a given prefab whose preferred size is a new Point built from Size.
/// </summary>
public class FixedSizeDynamicContent : DynamicControl
{
    public Point Size;

    public FixedSizeDynamicContent(string prefab, Point size) : base (prefab)
    {
        Size = size;
    }

    public override Point PreferableSize
    {
        get { return new Point(Size); }
    }
}
