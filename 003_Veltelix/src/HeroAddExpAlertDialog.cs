/// <summary>
/// The notice that the hero is at the last level, opened from the experience items.
/// </summary>
public class HeroAddExpAlertDialog : DynamicDialog
{
	public HeroAddExpAlertDialog()
		: base("EmptyDialogWithShading", new Point(568, 545))
	{
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		AddChild(new DialogCaptionControl(null, null, 570) { Text = Language.Message.Attention, CloseButtonVisible = true });
		AddChild(IoCSetup.Resolve<HeroAddExpAlertContent>());
	}
}
