/// <summary>
/// Wraps one counselor's equipment block in a flexible control with a 14-unit spacer above and
/// below. The spacer methods are virtual so subclasses can change the borders.
/// </summary>
public class CounselorInfoTab : DynamicControl
{
    private int _counselorId;

    public CounselorInfoTab(int counselorId) : base("EmptyControlWithBackground")
    {
        _counselorId = counselorId;
    }

    protected virtual void AddTopBorder()
    {
        AddChild<VBorderSpacingControl>(new VBorderSpacingControl(14));
    }

    protected virtual void AddBottomBorder()
    {
        AddChild<SpacingControl>(new SpacingControl(0, 14));
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        IsFlexibleWidth = IsFlexibleHeight = true;

        AddTopBorder();
        AddChild<CounselorEquipmentBlock>(IoCSetup.Resolve<CounselorEquipmentBlock>(_counselorId));
        AddBottomBorder();
    }
}
