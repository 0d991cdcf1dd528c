/// <summary>
/// How the special item of the ace upgrades (Data "itemId") is come by.
/// </summary>
public class AceSpecialItemHowGetDialog : TextButtonsDialog
{
	protected override void CreateControls()
	{
		base.CreateControls();
		int itemId = Data.Get<int>("itemId");
		AddCaption((string)Language.Items.Name[itemId]);
		AddText(Language.PantheonAes.ItemShardSoulWillAllowInstantlyRaiseLevelAsa);
		AddText(Language.PantheonAes.HowGet_DestroyEnemyTroopsFromOtherKingdoms);
		AddButton(Language.Common.Close, PanelManager.Back);
		AddBottom();
	}
}
