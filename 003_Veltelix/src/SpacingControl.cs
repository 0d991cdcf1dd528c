/// <summary>
/// Empty space of a fixed size in a layout; a zero side is flexible and takes what the layout gives.
/// </summary>
public class SpacingControl : DynamicControl
{
    protected readonly Point _size;

    public SpacingControl(int width = 0, int height = 0) : this("EmptyControl", width, height)
    {
    }

    protected SpacingControl(string prefabName, int width, int height) : base(prefabName)
    {
        _size = new Point(width, height);
        IsFlexibleWidth = width == 0;
        IsFlexibleHeight = height == 0;
        RequireContextBinding = false;
    }

    public override Point PreferableSize
    {
        get { return new Point(_size); }
    }
}
