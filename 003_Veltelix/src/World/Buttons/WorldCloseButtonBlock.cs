/*
 * Grey close button that closes the panel it belongs to.
 */
namespace World.Buttons
{
	public class WorldCloseButtonBlock : WorldActionButtonBlock
	{
		public WorldCloseButtonBlock(bool enabled = true)
			: base(ButtonType.Grey, Language.Common.Close, enabled)
		{
		}

		public override void OnClick()
		{
			PanelManager.Close(ParentPanel);
		}
	}
}
