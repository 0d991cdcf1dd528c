
/// <summary>
/// Vertical content of the ace panel, built on a background prefab with 768 passed to the base.
/// CreateControls adds a 13-unit spacer, then a Scroll. In order, the Scroll holds the image block,
/// a 5-unit spacer, the improve, progress, requirements and max-level blocks, and another 5-unit
/// spacer. Then come the bonus block with upgrade info for the panel data's "ace" and the
/// activation block. A closing 13-unit spacer follows the Scroll. The two outer spacers come from
/// virtual methods so subclasses can replace them.
/// </summary>
public class AcePanelConent : VerticalDynamicContent
{
    protected Scroll Scroll;
    
    public AcePanelConent() : base("EmptyControlWithBackground",768)
    {
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        
        BeforeScrollSpacing();
        
        Scroll = AddChild<Scroll>(new Scroll());
        
        // В скроллинге блок изображения + описания идёт первым.
        Scroll.AddChild<AceImageBlock>();
        Scroll.AddChild<VBorderSpacingControl>(new VBorderSpacingControl(5));
        
        Scroll.AddChild<AceImproveBlock>(new AceImproveBlock("Aces/AcePanel/AceImproveBlock"));
        Scroll.AddChild<AceProgressBlock>(new AceProgressBlock("Aces/AcePanel/AceProgressBlock"));
        Scroll.AddChild<AceRequirementsBlock>(new AceRequirementsBlock());
        Scroll.AddChild<AceMaxLevelBlock>(new AceMaxLevelBlock("Aces/AcePanel/AceMaxLevelBlock"));
        
        Scroll.AddChild<VBorderSpacingControl>(new VBorderSpacingControl(5));
        
        Scroll.AddChild<AceBonusBlock>(new AceBonusBlock(Data.Get<DictionaryInfo.Ace>("ace"), true,"Aces/AcePanel/Bonuses/AceBonusBlock"));
        Scroll.AddChild<AceActivationBlock>(new AceActivationBlock("Aces/AcePanel/AceActivationBlock"));
        
        AfterScrollSpacing();
    }
    
    //  Позволяет добавить спеейсинг между шапкой и скроллингом
    // По-умолчанию это цифра 13
    public virtual void BeforeScrollSpacing()
    {
        AddChild<VBorderSpacingControl>(new VBorderSpacingControl(13));
    }
    
    //  Позволяет добавить спеейсинг между скроллингом и баром с ресурсами
    // По-умолчанию это цифра 13
    
    public virtual void AfterScrollSpacing()
    {
        AddChild<VBorderSpacingControl>(new VBorderSpacingControl(13));
    }
}
