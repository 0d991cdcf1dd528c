/// <summary>
/// The menu a tap on a chat player's name opens (PanelData "ChatData" and "ChatContoll"): his
/// information and the actions on him.
/// </summary>
public class ChatPlayerDialog : DynamicDialog
{
	public ChatPlayerDialog() : base("EmptyDialogWithShading")
	{
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		var caption = new DialogCaptionControl(null, null);
		caption.Text = Language.Chat_Dialog.Connected_Win_Name;
		AddChild(caption);
		AddChild(new ChatAlliancePlayerInformaionBlock(Data));
	}
}
