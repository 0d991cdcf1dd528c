/// <summary>
/// Lays out the detail page for one improvement: spacing borders around a scroll that stacks the
/// description, improve, progress, requirement and bonus blocks. The improver id is stored under
/// "improverId" in Data before the blocks are added, which is the key those blocks read. The
/// blocks' own visibility rules decide which of improve, progress or requirements appears.
/// </summary>
public class GymItemContent : DynamicControl
{
    protected GymItemContent(int improverId) : base("EmptyControl")
    {
        ImproverId = improverId;
    }
    
    public int ImproverId { get; private set; }

    protected virtual void PreScrollBorder()
    {
        AddChild(new VBorderSpacingControl(11));
    }

    protected virtual void PostScrollBorder()
    {
        AddChild(new VBottomBorderSpacingControl(12));
    }

    protected virtual void AddSpacingBetweenBlocks(Scroll scroll)
    {
        scroll.AddChild(new VBorderSpacingControl(3));
    }
    
    protected override void CreateControls()
    {
        base.CreateControls();
        IsFlexibleHeight = IsFlexibleWidth = true;
        PreScrollBorder();
        var scroll = AddChild<Scroll>();
        PostScrollBorder();
        
        // Stored before the blocks are added.
        Data.Set("improverId", ImproverId);
        scroll.AddChild(IoCSetup.Resolve<GymImproveDescriptionBlock>(true));
        AddSpacingBetweenBlocks(scroll);
        scroll.AddChild(new GymImproveImproveBlock());
        scroll.AddChild(new GymImproveProgressBlock());
        scroll.AddChild(new GymImproveRequirementBlock());
        AddSpacingBetweenBlocks(scroll);
        scroll.AddChild(IoCSetup.Resolve<GymImproveBonusBlock>());
    }
}
