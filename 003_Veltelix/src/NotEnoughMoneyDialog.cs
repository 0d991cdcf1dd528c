/// <summary>
/// Alert dialog with an attention caption that has no close button, and the not-enough-money
/// content inside an alert background. It is 612 high unless a height is passed in.
/// </summary>
public class NotEnoughMoneyDialog : DynamicDialog
{
    protected DynamicControl BgControl;

    public NotEnoughMoneyDialog() : base("EmptyDialogWithShading", new Point(565, 612))
    {
        
    }

    public NotEnoughMoneyDialog(int height) : base("EmptyDialogWithShading", new Point(565, height))
    {
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        var caption = new DialogCaptionControl(null, null, 570);
        caption.Text = Language.Message.Attention;
        caption.CloseButtonVisible = false;
        AddChild(caption);

        // BgControl must be set before the spacing hooks run, because both hooks add their spacers
        // to it.
        BgControl = AddChild(new AlertBackgroundControl());

        AddTopSpacing();
        BgControl.AddChild(new AlertContentElements("NotEnoughMoneyContentElements"));
        AddBottomSpacing();

        // When the opener passed a parentControl in Data, the dialog backs out as soon as that
        // control is cleaned.
        var parentControl = Data.Get<DynamicControl>("parentControl");
        if (parentControl != null)
        {
            parentControl.Cleaned += ParentControlCleanedHandler;
        }
    }

    private void ParentControlCleanedHandler()
    {
        PanelManager.Back();
    }

    protected virtual void AddTopSpacing()
    {
        BgControl.AddChild(new VBorderSpacingControl(11));
    }

    protected virtual void AddBottomSpacing()
    {
        BgControl.AddChild(new VBottomBorderSpacingControl(12));
    }
}
