/// <summary>
/// The intro that opens the game hides the game's frame (the top and bottom panels and the common
/// layer with the daily chest and login bonus, and the bank's offer button beside it);
/// ShowGui brings it back, or hides it again.
/// </summary>
public static class IntroManager
{
	public static void ShowGui(bool show)
	{
		if (Ngui.gui == null)
			return;
		Ngui.gui.UpPanel.Visible = show;
		Ngui.gui.BottomPanel.Visible = show;
		Ngui.gui.Common.Visible = show;
		Ngui.gui.BankPanelHelper.Visible = show;
	}
}
