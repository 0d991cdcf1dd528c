namespace Social
{
	/// <summary>
	/// The sign-in to a service failed.
	/// </summary>
	public class ErrorDialog : TextButtonsDialog
	{
		protected override void CreateControls()
		{
			base.CreateControls();
			AddCaption(Language.GameAccountConnection_Dialog.AuthorizationFailed);
			AddText(Language.GameAccountConnection_Dialog.AuthorizationFailed_Text);
			AddButton(Language.Common.Close, PanelManager.Back);
			AddBottom();
		}
	}
}
