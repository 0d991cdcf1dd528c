/// <summary>
/// Topmost dialog with a caption that has no close button and the maintenance content on an alert
/// background.
/// </summary>
public class MaintenanceDialog : CompactDialog
{
	public MaintenanceDialog() : base("EmptyDialogWithShading")
	{
		this.Topmost = true;
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		DialogCaptionControl control = new DialogCaptionControl(LanguageDefaults.Maintenance.Caption, null, 570);
		base.AddCompactControl(base.AddChild<DialogCaptionControl>(control, -1));
		// Hidden so that the caption shows no close button.
		control.CloseButtonVisible = false;
		AlertBackgroundControl alertBackgroundControl = base.AddChild<AlertBackgroundControl>(new AlertBackgroundControl(19), -1);
		// The content is resolved through IoC, so a registered subclass can replace it.
		base.AddCompactControl(alertBackgroundControl.AddChild<MaintenanceContent>(IoCSetup.Resolve<MaintenanceContent>(new object[0]), -1));
		this.AddBottomSpacing(alertBackgroundControl);
	}

	/// <summary>
	/// Adds two spacing controls under the background and registers both as compact; subclasses may
	/// override this.
	/// </summary>
	protected virtual void AddBottomSpacing(DynamicControl bg)
	{
		base.AddCompactControl(bg.AddChild<VBorderSpacingControl>(new VBorderSpacingControl(13), -1));
		base.AddCompactControl(bg.AddChild<VBottomBorderSpacingControl>(new VBottomBorderSpacingControl(12), -1));
	}
}
