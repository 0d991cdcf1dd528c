using Data;

/// <summary>
/// Asks before the alliance city's cannon fires at the player of the "location" of the panel
/// data.
/// </summary>
public class AllianceCityCannonDialog : AlertDialog
{
	protected override void CreateControls()
	{
		var location = Data.Get<LocationData>("location");
		Data.Set("caption", Language.Message.Attention);
		Data.Set("text", location != null && location.User != null ? DataHelper.GetUserNameWithAllianceTag(location.User) : string.Empty);
		Data.Set("yesText", Language.Common.ToAttack);
		Data.Set("yesAction", (System.Action)(() =>
		{
			PanelManager.Back();
			CoreBase.Server.AllianceCity.CannonShot(location.Point, location.User.Id);
		}));
		Data.Set("noText", Language.Common.Cancel);
		Data.Set("noAction", (System.Action)PanelManager.Back);
		base.CreateControls();
	}
}
