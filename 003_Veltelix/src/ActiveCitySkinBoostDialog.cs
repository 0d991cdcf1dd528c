/*
 * Builds a compact item-info dialog for the current city skin. A caption sits above a modal
 * background, and the background stacks the skin description, its bonus block and a close button
 * with spacers between them. Every part is passed to AddCompactControl, so the dialog height is
 * the sum of their heights, and each spacer is a virtual hook that a subclass can resize.
 */
using UnityEngine;

internal class ActiveCitySkinBoostDialog : CompactDialog
{
	public ActiveCitySkinBoostDialog()
		: base("EmptyDialogWithShading")
	{
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		AddCaption();
		ModalBackground modalBackground = AddChild(new ModalBackground());
		AddTopBorder(modalBackground);
		AddCompactControl(modalBackground.AddChild<CurrentCitySkinDescriptionControl>());
		AddDescriptionSpacing(modalBackground);
		AddCompactControl(modalBackground.AddChild(IoCSetup.Resolve<CurrentCitySkinBonusBlockControl>()));
		AddBonusBlockSpacing(modalBackground);
		AddCompactControl(modalBackground.AddChild<CurrentCitySkinInfoCloseButton>());
		AddBottomSpacing(modalBackground);
	}

	protected virtual DynamicControl AddCaption()
	{
		// The caption width of 570 matches the fixed compact width that CompactDialog uses.
		return AddCompactControl(AddChild(new DialogCaptionControl(Language.Common.ItemInfo, null, 570)));
	}

	protected virtual DynamicControl AddTopBorder(DynamicControl bg)
	{
		return AddCompactControl(bg.AddChild(new VBorderSpacingControl(3)));
	}

	protected virtual DynamicControl AddDescriptionSpacing(DynamicControl bg)
	{
		return AddCompactControl(bg.AddChild(new VBorderSpacingControl(3)));
	}

	protected virtual DynamicControl AddBonusBlockSpacing(DynamicControl bg)
	{
		return AddCompactControl(bg.AddChild(new VBorderSpacingControl(3)));
	}

	protected virtual DynamicControl AddBottomSpacing(DynamicControl bg)
	{
		return AddCompactControl(bg.AddChild(new VBottomBorderSpacingControl(30)));
	}
}
