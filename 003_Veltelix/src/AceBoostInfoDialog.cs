/// <summary>
/// Info dialog of one ace: a caption with a close button over AceBoostInfoDialogContent, which reads
/// "ace" and "aceData" from this dialog's data.
/// </summary>
public class AceBoostInfoDialog : CompactDialog
{
	public AceBoostInfoDialog()
		: base("EmptyDialogWithShading")
	{
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		var caption = new DialogCaptionControl();
		caption.Text = Language.Message.Attention;
		caption.CloseButtonVisible = true;
		caption.CloseClicked += CaptionCloseClickedHandler;
		AddCompactControl(AddChild(caption));
		ModalBackground bg = AddChild(new ModalBackground());
		AddCompactControl(bg.AddChild(IoCSetup.Resolve<AceBoostInfoDialogContent>()));
	}

	private void CaptionCloseClickedHandler()
	{
		PanelManager.Back();
	}
}
