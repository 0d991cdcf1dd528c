/*
 * Opens a dialog around the clan-market order form. The caption and the form's mode both come from
 * the panel data "subtype": 1 gives the procurement caption, and any other value gives the
 * purchase caption. The form is resolved with that subtype and placed between two overridable
 * spacers on a modal background.
 */
using static Language;

public class AllianceMarketOrderPanel : CompactDialog
{
	protected DynamicControl bg;

	public AllianceMarketOrderPanel() : base("EmptyDialogWithShading")
	{
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		base.AddCompactControl(this.AddChild<DialogCaptionControl>(new DialogCaptionControl((this.Data.Get<int>("subtype") != 1) ? ClanStore_Dialog.PurchaseItem : ClanStore_Dialog.Procurement, null, 570), -1));
		// The background must exist before the spacers and the form are added to it, and they are
		// laid out in the order they are added.
		this.bg = this.AddChild<ModalBackground>(new ModalBackground(), -1);
		this.AddTopSpacing();
		base.AddCompactControl(this.bg.AddChild<AllianceMarketOrderBlock>(IoCSetup.Resolve<AllianceMarketOrderBlock>(new object[]
		{
			this.Data.Get<int>("subtype")
		}), -1));
		this.AddBottomSpacing();
	}

	protected virtual void AddTopSpacing()
	{
		base.AddCompactControl(this.bg.AddChild<VBorderSpacingControl>(new VBorderSpacingControl(20), -1));
	}

	protected virtual void AddBottomSpacing()
	{
		base.AddCompactControl(this.bg.AddChild<VBorderSpacingControl>(new VBorderSpacingControl(30), -1));
	}
}
