/// <summary>
/// The last vertical space of a bordered background: the side borders and the bottom border.
/// </summary>
public class VBottomBorderSpacingControl : VBorderSpacingControl
{
    public VBottomBorderSpacingControl(int height) : base("VBottomBorderSpacingControl", height)
    {
    }
}
