/*
 * Opens the promo as a compact dialog with a "join clan" caption and the promo content on a modal
 * background.
 */
using static Language;

public class AllianceMarketPromoDialog : CompactDialog
{
	public AllianceMarketPromoDialog() : base(null)
	{
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		base.AddCompactControl(this.AddChild<DialogCaptionControl>(new DialogCaptionControl(IphoneX_Interface.JoinClan, null, 570), -1));
		ModalBackground modalBackground = this.AddChild<ModalBackground>(new ModalBackground(), -1);
		base.AddCompactControl(modalBackground.AddChild<AllianceMarketPromoContent>(IoCSetup.Resolve<AllianceMarketPromoContent>(new object[0]), -1));
	}
}
