/// <summary>
/// Assembles the about-kingdom dialog on the "EmptyDialogWithShading" prefab: a caption, then,
/// inside a modal background, spacing of 6, the kingdom image, the competition state, the emperor
/// block and the go button, closed by spacing of 22. Each child is registered with
/// AddCompactControl in top-to-bottom order. The two spacing methods are virtual, so a subclass can
/// change the padding.
/// </summary>
public class EmperorKingdomInfoDialog : CompactDialog
{
	public EmperorKingdomInfoDialog()
		: base("EmptyDialogWithShading")
	{
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		AddCompactControl(AddChild<DialogCaptionControl>(new DialogCaptionControl(Language.EmperorKingdom.AboutJotunheim_Caption, null, 570)));
		ModalBackground bg = AddChild<ModalBackground>(new ModalBackground());
		AddTopSpacing(bg);
		AddCompactControl(bg.AddChild<EmperorKingdomInfoImageControl>());
		AddCompactControl(bg.AddChild<EmperorKingdomInfoCompetitionControl>());
		AddCompactControl(bg.AddChild<EmperorKingdomInfoEmperorControl>());
		AddCompactControl(bg.AddChild<EmperorKingdomInfoButtonsControl>());
		AddBottomSpacing(bg);
	}

	protected virtual void AddTopSpacing(DynamicControl bg)
	{
		AddCompactControl(bg.AddChild<VBorderSpacingControl>(new VBorderSpacingControl(6)));
	}

	protected virtual void AddBottomSpacing(DynamicControl bg)
	{
		AddCompactControl(bg.AddChild<VBottomBorderSpacingControl>(new VBottomBorderSpacingControl(22)));
	}
}
