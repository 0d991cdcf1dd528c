/// <summary>
/// Going to a kingdom by its number: the kingdom search block under a caption.
/// </summary>
public class KingdomFindDialog : CompactDialog
{
	public KingdomFindDialog() : base("EmptyDialogWithShading")
	{
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		AddCompactControl(AddChild(new DialogCaptionControl(Language.Common.Kingdom, null, 570)));
		ModalBackground bg = AddChild(new ModalBackground());
		AddCompactControl(bg.AddChild(new VBorderSpacingControl(7)));
		AddCompactControl(bg.AddChild(IoCSetup.Resolve<KingdomFindControl>()));
		AddCompactControl(bg.AddChild(new VBottomBorderSpacingControl(20)));
	}
}
