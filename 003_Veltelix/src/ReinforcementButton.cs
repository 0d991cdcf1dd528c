/*
 * A one-button block that opens the send-units panel for the bound world location as a
 * reinforcement march.
 */
using Braredex.Vikings.Server.API;

internal class ReinforcementButton : OneButtonBlock
{
	public ReinforcementButton()
	{
		this.Text = Language.Common.Reinforcement;
	}

	public override void ButtonClick()
	{
		PanelManager.ShowWorldSendUnitsPanel(this.Data.WorldLocation, MarchType.Reinforcement);
	}
}
