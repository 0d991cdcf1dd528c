/*
 * Red button that opens the throne transfer panel for this location.
 */
namespace World.Buttons
{
	public class WorldTransferThroneButtonBlock : WorldActionButtonBlock
	{
		public WorldTransferThroneButtonBlock(bool enabled = true)
			: base(ButtonType.Red, Language.EmperorKingdom.TransferThrone, enabled)
		{
		}

		public override void OnClick()
		{
			PanelManager.ShowTransferThronePanel(base.Data.WorldLocation);
		}
	}
}
