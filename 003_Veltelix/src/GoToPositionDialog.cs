/// <summary>
/// Compact dialog for entering a position: a GoToPositionCaptionControl and a spacer, then an alert
/// background holding a GoToPositionBlock resolved through IoCSetup. Each spacing is a virtual
/// hook, with defaults of 2 after the caption and 11 above and 12 below the block. Every added
/// piece is registered with AddCompactControl.
/// </summary>
public class GoToPositionDialog : CompactDialog
{
    public GoToPositionDialog() : base("EmptyDialogWithShading")
    { }

    protected override void CreateControls()
    {
        base.CreateControls();

        AddCompactControl(this.AddChild<GoToPositionCaptionControl>(new GoToPositionCaptionControl()));
        AddAfterCaptionSpacing();

        var bg = this.AddChild<AlertBackgroundControl>(new AlertBackgroundControl());
        AddBackgroundTopSpacing(bg);

        AddCompactControl(bg.AddChild<GoToPositionBlock>(IoCSetup.Resolve<GoToPositionBlock>()));

        AddBackgroundBottomSpacing(bg);
    }

    protected virtual void AddAfterCaptionSpacing()
    {
        AddCompactControl(this.AddChild<SpacingControl>(new SpacingControl(0, 2)));
    }
    
    protected virtual void AddBackgroundTopSpacing(DynamicControl bg)
    {
        AddCompactControl(bg.AddChild<VBorderSpacingControl>(new VBorderSpacingControl(11)));
    }

    protected virtual void AddBackgroundBottomSpacing(DynamicControl bg)
    {
        AddCompactControl(bg.AddChild<VBottomBorderSpacingControl>(new VBottomBorderSpacingControl(12)));
    }
}
