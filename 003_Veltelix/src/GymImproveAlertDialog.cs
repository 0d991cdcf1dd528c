/// <summary>
/// Compact Attention dialog, using the "DialogCaption" prefab, around a GymImproveAlertContent
/// resolved through IoCSetup. Its close button keeps the default sound and back behaviour.
/// </summary>
public class GymImproveAlertDialog : CompactDialog
{
    public GymImproveAlertDialog()
        : base("EmptyDialogWithShading")
    {
        
    }
    
    protected override void CreateControls()
    {
        base.CreateControls();

        DialogCaptionControl caption = new DialogCaptionControl(Language.Message.Attention, "DialogCaption");
        AddCompactControl(this.AddChild<DialogCaptionControl>(caption));

        AddCompactControl(this.AddChild<GymImproveAlertContent>(IoCSetup.Resolve<GymImproveAlertContent>()));
    }
}
