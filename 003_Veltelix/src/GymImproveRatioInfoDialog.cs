/// <summary>
/// Builds a fixed information dialog about improvement cost. It shows a caption, then a modal
/// background holding a title, four description paragraphs with vertical spacers between them, and
/// a close button. CreateControls must assign _bg before it calls any spacing helper. Each helper
/// adds its spacer to _bg and registers it with AddCompactControl.
/// </summary>
public class GymImproveRatioInfoDialog : CompactDialog
{
    #region Fields

    /// <summary>
    /// Modal background that holds every control below the caption. It is null until CreateControls
    /// assigns it.
    /// </summary>
    protected DynamicControl _bg;

    #endregion Fields

    #region ClassMethods

    public GymImproveRatioInfoDialog()
        : base("EmptyDialogWithShading")
    {
    }

    #endregion ClassMethods

    #region Methods

    protected override void CreateControls()
    {
        base.CreateControls();
        DialogCaptionControl captionControl = new DialogCaptionControl(Language.Common.Information, "DialogCaption", 570);
        AddCompactControl(AddChild(captionControl));
        _bg = AddChild<ModalBackground>(new ModalBackground());

        // The spacer heights used below are 20 at the top, 15 between blocks, 30 above the button
        // and 40 at the bottom.
        AddTopSpacing();
        AddCompactControl(_bg.AddChild(IoCSetup.Resolve<GymImproveRatioInfoTitle>(Language.ValkyriesCitadel_Dialog.DescriptionCostImprovement)));

        AddBetweenSpacing();
        AddCompactControl(_bg.AddChild(IoCSetup.Resolve<GymImproveRatioInfoDescription>(Language.ValkyriesCitadel_Dialog.DescriptionCostImprovement_Text1)));

        AddBetweenSpacing();
        AddCompactControl(_bg.AddChild(IoCSetup.Resolve<GymImproveRatioInfoDescription>(Language.ValkyriesCitadel_Dialog.DescriptionCostImprovement_Text2)));

        AddBetweenSpacing();
        AddCompactControl(_bg.AddChild(IoCSetup.Resolve<GymImproveRatioInfoDescription>(Language.ValkyriesCitadel_Dialog.DescriptionCostImprovement_Text3)));

        AddBetweenSpacing();
        AddCompactControl(_bg.AddChild(IoCSetup.Resolve<GymImproveRatioInfoDescription>(Language.ValkyriesCitadel_Dialog.DescriptionCostImprovement_Text4)));

        AddButtonSpacing();
        AddCloseButton();
        AddBottomSpacing();
    }

    protected void AddTopSpacing()
    {
        AddCompactControl(_bg.AddChild(new VBorderSpacingControl(20)));
    }

    protected void AddBottomSpacing()
    {
        AddCompactControl(_bg.AddChild(new VBorderSpacingControl(40)));
    }

    protected void AddBetweenSpacing()
    {
        AddCompactControl(_bg.AddChild(new VBorderSpacingControl(15)));
    }

    protected void AddButtonSpacing()
    {
        AddCompactControl(_bg.AddChild(new VBorderSpacingControl(30)));
    }

    #endregion Methods

    #region HandlerMethods

    private void AddCloseButton()
    {
        // The result of AddCompactControl is cast back to CommonButton so that its Clicked event
        // can be wired. A click pops this dialog through PanelManager.Back.
        CommonButton btn = AddCompactControl(_bg.AddChild(new CommonButton("Common/GreyBigButton", Language.Common.Close))) as CommonButton;
        btn.Clicked += () => { PanelManager.Back(); };
    }
    #endregion HandlerMethods
}
