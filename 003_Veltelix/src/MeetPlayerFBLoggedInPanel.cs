
/// <summary>
/// Hosts MeetPlayerFBLoggedInBlock in a shaded dialog: a caption titled Win_Name, then a modal
/// background holding the block between vertical spacers of 15 and 11. Each piece is registered
/// through AddCompactControl in that sequence.
/// </summary>
class MeetPlayerFBLoggedInPanel : CompactDialog
{
	public MeetPlayerFBLoggedInPanel() : base("EmptyDialogWithShading")
	{
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		this.AddCompactControl(this.AddChild<DialogCaptionControl>(new DialogCaptionControl(Language.AcquaintanceWithPlayer_Dialog.Win_Name, null, 570)));
		ModalBackground modalBackground = this.AddChild<ModalBackground>(new ModalBackground());
		this.AddCompactControl(modalBackground.AddChild<VBorderSpacingControl>(new VBorderSpacingControl(15)));
		this.AddCompactControl(modalBackground.AddChild<MeetPlayerFBLoggedInBlock>(new MeetPlayerFBLoggedInBlock()));
		this.AddCompactControl(modalBackground.AddChild<VBorderSpacingControl>(new VBorderSpacingControl(11)));
	}
}
