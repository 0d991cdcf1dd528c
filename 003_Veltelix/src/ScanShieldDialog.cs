/*
 * Compact dialog with a shield caption and a modal background that holds the scan shield content
 * between two spacers. Each part is registered with AddCompactControl.
 */
using EZData;

public class ScanShieldDialog : CompactDialog
{
    public ScanShieldDialog() : base("EmptyDialogWithShading")
    {
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        AddCompactControl(AddChild(new DialogCaptionControl(Language.ScannerSchild.GuardPayoff_Caption, width: 570)));

        var bg = AddChild(new ModalBackground());

        AddCompactControl(bg.AddChild(BackgroundTopSpacing()));
        AddCompactControl(bg.AddChild(IoCSetup.Resolve<ScanShieldContent>()));
        AddCompactControl(bg.AddChild(BackgroundBottomSpacing()));
    }

    /// <summary>
    /// Both spacers are 17 high by default; subclasses can return different controls.
    /// </summary>
    protected virtual DynamicControl BackgroundTopSpacing()
    {
        return new VBorderSpacingControl(17);
    }

    protected virtual DynamicControl BackgroundBottomSpacing()
    {
        return new VBorderSpacingControl(17);
    }
}
