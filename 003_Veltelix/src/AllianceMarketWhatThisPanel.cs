/*
 * Wraps the explanation block in a compact dialog: a caption, a modal background, the block built
 * from the panel data "substate", and an overridable bottom spacer.
 */
using static Language;

public class AllianceMarketWhatThisPanel : CompactDialog
{
	public AllianceMarketWhatThisPanel() : base("EmptyDialogWithShading")
	{
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		base.AddCompactControl(this.AddChild<DialogCaptionControl>(new DialogCaptionControl(ClanStore_Dialog.WhatsThis, null, 570), -1));
		ModalBackground modalBackground = this.AddChild<ModalBackground>(new ModalBackground(), -1);
		// The panel data must carry "substate", as set by the top bar's link click.
		base.AddCompactControl(modalBackground.AddChild<AllianceMarketWhatThisBlock>(new AllianceMarketWhatThisBlock(this.Data.Get<int>("substate")), -1));
		this.AddBottomSpacing(modalBackground);
	}

	/// <summary>
	/// Adds an 11-unit spacer under the block; it is virtual so subclasses can change it.
	/// </summary>
	protected virtual void AddBottomSpacing(DynamicControl bg)
	{
		base.AddCompactControl(bg.AddChild<VBorderSpacingControl>(new VBorderSpacingControl(11), -1));
	}
}
