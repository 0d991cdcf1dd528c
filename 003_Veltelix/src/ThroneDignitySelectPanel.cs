/// <summary>
/// Caption panel that lists kingdom titles inside a background control, with overridable hooks for
/// a top border and top spacing.
/// </summary>
public class ThroneDignitySelectPanel : CaptionPanel
{
    protected BackgroundControl BgControl;
    public ThroneDignitySelectPanel()
    {

    }

    protected override void CreateControls()
    {
        DontCleanPanel = false;
        base.CreateControls();
        Caption = Language.EmperorKingdom.KingdomTitles;
        IsFlexibleWidth = IsFlexibleHeight = true;
        
        // BgControl must be assigned before the hooks run, since AddTopSpacing adds to it;
        // TopBorder does nothing here.
        AddChild(BgControl = new BackgroundControl());

        TopBorder();
        AddTopSpacing();
        BgControl.AddChild(IoCSetup.Resolve<ThroneDignityListContent>(true));
    }

    protected virtual void TopBorder()
    {
       
    }
    
    protected virtual void AddTopSpacing()
    {
        BgControl.AddChild<VBorderSpacingControl>(new VBorderSpacingControl(17));
    }
}
