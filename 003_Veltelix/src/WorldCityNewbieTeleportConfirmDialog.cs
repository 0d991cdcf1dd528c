/// <summary>
/// Moving the newcomer's city to another kingdom during a war between kingdoms: warns that the
/// player's points will not count there, and moves the city to the panel's location on yes.
/// </summary>
public class WorldCityNewbieTeleportConfirmDialog : AlertDialog
{
	protected override void CreateControls()
	{
		Point point = Data.WorldLocationPoint;
		Data.Set("caption", Language.Message.Attention);
		Data.Set("text", Language.TeleportToOldKingdoms_Dialog.YouMovedThisKingdomAfterAnnouncCompetitionPersonalPointwilNotAccrued);
		Data.Set("yesText", Language.Common.Yes);
		Data.Set("yesAction", (System.Action)(() =>
		{
			SoundManager.Instance.PlaySoundByName("city_moved");
			PanelManager.CloseAll(true);
			CoreBase.Server.City.ReplaceKingdomCity(CoreBase.Game.User.CurrentCityId, point.X, point.Y, point.Z);
		}));
		Data.Set("noText", Language.Common.Noo);
		Data.Set("noAction", (System.Action)PanelManager.Back);
		base.CreateControls();
	}
}
