/*
 * Builds the clan-store panel: it sets the caption, calls an overridable border hook, then adds
 * the resolved market content.
 */
using static Language;

public class AllianceMarketPanel : CaptionPanel
{
	protected override void CreateControls()
	{
		base.CreateControls();
		this.Caption = ClanStore_Dialog.Store;
		// Runs before the content is added, so an override can insert something above it; the base
		// hook adds nothing.
		this.TopBorder();
		this.AddChild<AllianceMarketContent>(IoCSetup.Resolve<AllianceMarketContent>(new object[0]), -1);
	}

	protected virtual void TopBorder()
	{
	}
}
