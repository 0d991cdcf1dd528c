/// <summary>
/// Attention dialog that wraps an ExtendArmourInventoryBlock, resolved through IoCSetup, in an
/// alert background below a virtual 30-unit top spacing. The width stays 570. Once the block
/// exists, the height becomes 82, the caption height, plus the block's ContentHeight; before that,
/// 480 applies.
/// </summary>
public class ExtendArmorInventoryDialog : DynamicDialog
{
    protected ExtendArmourInventoryBlock _block;
    
    public ExtendArmorInventoryDialog() : base("EmptyDialogWithShading", new Point(570, 480, 0))
    { }
    
    protected override void CreateControls()
    {
        base.CreateControls();

        IsFlexibleHeight = true;
        
        var caption = new DialogCaptionControl(Language.Message.Attention);
        this.AddChild<DialogCaptionControl>(caption);

        var back = this.AddChild<AlertBackgroundControl>(new AlertBackgroundControl());

        AddTopSpacing(back);
       
        _block = back.AddChild<ExtendArmourInventoryBlock>(IoCSetup.Resolve<ExtendArmourInventoryBlock>());
    }
    
    protected virtual void AddTopSpacing(DynamicControl bg)
    {
        bg.AddChild<VBorderSpacingControl>(new VBorderSpacingControl(30));
    }

    public override Point PreferableSize
    {
        get
        {
            Point preferableSize = base.PreferableSize;

            if (_block != null)
            {
                preferableSize.Y = 82 + _block.ContentHeight;
            }

            return preferableSize;
        }
    }
}
