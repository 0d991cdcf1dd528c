/// <summary>
/// A jewel, rune or stone (Data "stone", "class", "count") in one of the states the workshop and
/// the armor slots open it in.
/// </summary>
public class JewelryInformationDialog : DynamicDialog
{
	public enum JewelryInformationState
	{
		Information,
		Combination,
		Insert,
		Extract,
		InsertError,
		CombineFragments,
	}

	public JewelryInformationDialog()
		: base("EmptyDialogWithShading", new Point(568, 520))
	{
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		var caption = new DialogCaptionControl(Language.Jewellery_Dialog.StoneInfoCaption, null, 570) { CloseButtonVisible = true };
		caption.CloseClicked += PanelManager.Back;
		AddChild(caption);
		var content = IoCSetup.Resolve<JewelryInformationContent>();
		AddChild(content);
		_size = new Point(568, content.BaseHeight);
	}
}
