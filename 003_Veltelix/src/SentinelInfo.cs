/// <summary>
/// Building content whose scroll area holds, after the base content, a top spacer, one
/// SentinelInfoBlock and a bottom spacer; subclasses can override either spacer.
/// </summary>
public class SentinelInfo : CommonBuildingContent
{
    protected override void FillPanel()
    {
        base.FillPanel();
        AddTopScrollSpacing();
        ScrollAddChild(new SentinelInfoBlock());
        AddBottomScrollSpacing();
    }

    protected virtual void AddTopScrollSpacing()
    {
        ScrollAddChild(new VBorderSpacingControl(5));
    }

    protected virtual void AddBottomScrollSpacing()
    {
        ScrollAddChild(new VBorderSpacingControl(7));
    }
}
