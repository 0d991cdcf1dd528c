/// <summary>
/// Shaded dialog of 590 by 434 with a caption from the overridable GetCaptionText. It holds the
/// default-size stones background, which contains a get-stones block on its default prefab.
/// </summary>
public class JewelryGetStonesInfoDialog : DynamicDialog
{
    private DialogCaptionControl _caption;
    private DynamicControl _back;

	public JewelryGetStonesInfoDialog() : base("EmptyDialogWithShading", new Point(590, 434))
	{
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		_caption = new DialogCaptionControl(GetCaptionText(), null, 570);
		AddChild(_caption);
		AddChild(_back = IoCSetup.Resolve<JewelryGetStonesBackground>());
		_back.AddChild(new JewelryGetStonesBlock());
	}

	protected virtual string GetCaptionText()
	{
		return Language.Common.DialogNotEnoughStoneCaption;
	}
}
