/// <summary>
/// Shaded dialog of 590 by 655 with a caption 570 wide from the overridable GetCaptionText. It
/// holds a 570 by 655 stones background that contains a get-stones block built on the
/// stones-and-runes prefab.
/// </summary>
public class JewelryGetJewelAndRuneInfoDialog : DynamicDialog
{
	private DialogCaptionControl _caption;
	private DynamicControl _back;

	public JewelryGetJewelAndRuneInfoDialog() : base("EmptyDialogWithShading", new Point(590, 655))
	{
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		_caption = new DialogCaptionControl(GetCaptionText(), null, 570);
		AddChild(_caption);
		AddChild(_back = IoCSetup.Resolve<JewelryGetStonesBackground>(new Point(570, 655)));
		_back.AddChild(new JewelryGetStonesBlock("BuildingsPanel/Jewelry/JewelryGetStonesAndRunesInfo"));
	}

	protected virtual string GetCaptionText()
	{
		return Language.Common.HowGetStoneBtn;
	}
}
