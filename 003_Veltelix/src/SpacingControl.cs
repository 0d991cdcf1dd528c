/// <summary>
/// Empty space of a fixed size in a layout; a zero side is flexible and takes what the layout gives.
/// </summary>
public class SpacingControl : DynamicControl
{
    /// <summary>
    /// The size; may be changed (a pooled spacing is given the size of its new place).
    /// </summary>
    public Point Size;

    public SpacingControl(int width = 0, int height = 0) : this("EmptyControl", width, height)
    {
    }

    protected SpacingControl(string prefabName, int width, int height) : base(prefabName)
    {
        Size = new Point(width, height);
        IsFlexibleWidth = width == 0;
        IsFlexibleHeight = height == 0;
        RequireContextBinding = false;
    }

    public override Point PreferableSize
    {
        get { return new Point(Size); }
    }
}
