/// <summary>
/// Compact confirmation dialog without shading that hosts GymImproveConfirmContent. Its caption
/// close handler pops two panels, so closing here also dismisses the alert opened before it, and
/// the default close sound is not played.
/// </summary>
public class GymImproveConfirmDialog : CompactDialog
{
    public GymImproveConfirmDialog() : base("EmptyDialog")
    {
        
    }
    
    protected override void CreateControls()
    {
        base.CreateControls();

        DialogCaptionControl caption = new DialogCaptionControl(Language.Message.Attention, "DialogCaption");
        
        caption.CloseClicked +=
            delegate 
            {
                PanelManager.Back();
                PanelManager.Back();
            };
        
        AddCompactControl(this.AddChild<DialogCaptionControl>(caption));
        
        AddCompactControl(this.AddChild<GymImproveConfirmContent>(IoCSetup.Resolve<GymImproveConfirmContent>()));
    }
}
