/// <summary>
/// How to get the scrolls that the alliance city needs.
/// </summary>
public class AllianceCityScrollInfoDialog : AlertDialog
{
	protected override void CreateControls()
	{
		Data.Set("caption", Language.ClanCity.Scrolls);
		Data.Set("text", Language.ClanCity.YouCanGetMoreScrollsFollowingWays);
		Data.Set("yesText", Language.Common.Close);
		Data.Set("yesAction", (System.Action)PanelManager.Back);
		base.CreateControls();
	}
}
