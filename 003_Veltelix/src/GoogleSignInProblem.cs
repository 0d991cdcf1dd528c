/// <summary>
/// Google Play Games could not be reached.
/// </summary>
public class GoogleSignInProblem : TextButtonsDialog
{
	protected override void CreateControls()
	{
		base.CreateControls();
		AddCaption(Language.GooglePlay_Dialog.WinName);
		AddText(Language.GooglePlay_Dialog.ErrorConnection_Text);
		AddButton(Language.Common.Close, PanelManager.Back);
		AddBottom();
	}
}
