/// <summary>
/// Why a jewel cannot go into the slot (Data "text").
/// </summary>
public class JewelSlotAlertDialog : TextButtonsDialog
{
	protected override void CreateControls()
	{
		base.CreateControls();
		AddCaption(Language.Message.Attention);
		AddText(Data.Get<string>("text"));
		AddButton(Language.Common.Close, PanelManager.Back);
		AddBottom();
	}
}
