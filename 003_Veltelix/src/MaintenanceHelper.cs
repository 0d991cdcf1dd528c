/// <summary>
/// Shows the load screen without progress, stops the game, then opens the maintenance dialog.
/// </summary>
public class MaintenanceHelper
{
	public virtual void ShowError()
	{
		Ngui.gui.LoadScreenPanel.Visible = true;
		Ngui.gui.LoadScreenPanel.ProgressVisible = false;
		CoreBase.Game.StopGame(false);
		PanelManager.Instance.OpenPanel(IoCSetup.ResolveType<MaintenanceDialog>(), null, -1f);
	}
}
