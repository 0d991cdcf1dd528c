/// <summary>
/// Vertical space of a fixed height inside a bordered background: the full width, with the side
/// borders drawn through it.
/// </summary>
public class VBorderSpacingControl : SpacingControl
{
    public VBorderSpacingControl(int height) : this("VBorderSpacingControl", height)
    {
    }

    protected VBorderSpacingControl(string prefabName, int height) : base(prefabName, 0, height)
    {
    }
}
