/// <summary>
/// Asks a clan member who moves the city to another kingdom to leave the clan first; yes runs the
/// "yesAction" of the panel data.
/// </summary>
public class MoveCityWithAllianceDialog : AlertDialog
{
	protected override void CreateControls()
	{
		Data.Set("caption", Language.Message.Attention);
		Data.Set("text", Language.TeleportToOldKingdoms_Dialog.CityWillMovedKingdomSureWantChangeKingdom + "\n" + Language.Alliance_PlayerIn_Dialog.QuitClan);
		Data.Set("yesText", Language.Common.Yes);
		Data.Set("noText", Language.Common.Noo);
		Data.Set("noAction", (System.Action)PanelManager.Back);
		base.CreateControls();
	}
}
