/*
 * Wraps NotStudiedResearchBlock in a captioned dialog with the same spacer layout as
 * NotEnoughPowerPanel. The caption comes from a virtual property.
 */
using Data;
using static Language;

class NotStudiedResearchPanel : CompactDialog
{
    public NotStudiedResearchPanel()
        : base("EmptyDialogWithShading")
    {
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        AddCompactControl(AddChild(new DialogCaptionControl(CaptionText)));
        ModalBackground modalBg = AddChild(new ModalBackground());
        AddCompactControl(modalBg.AddChild(new VBorderSpacingControl(17)));
        AddCompactControl(modalBg.AddChild(new NotStudiedResearchBlock()));
        AddCompactControl(modalBg.AddChild(new VBorderSpacingControl(20)));
    }

    /// <summary>
    /// Defaults to the generic attention message; subclasses override it to change the title.
    /// </summary>
    protected virtual string CaptionText
    {
        get { return Message.Attention; }
    }
}
