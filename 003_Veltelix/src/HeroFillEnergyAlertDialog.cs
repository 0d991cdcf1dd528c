/// <summary>
/// The notice that the energy is full, opened from the energy items.
/// </summary>
public class HeroFillEnergyAlertDialog : DynamicDialog
{
	public HeroFillEnergyAlertDialog()
		: base("EmptyDialogWithShading", new Point(568, 545))
	{
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		AddChild(new DialogCaptionControl(null, null, 570) { Text = Language.Message.Attention, CloseButtonVisible = true });
		AddChild(IoCSetup.Resolve<HeroFillEnergyAlertContent>());
	}
}
