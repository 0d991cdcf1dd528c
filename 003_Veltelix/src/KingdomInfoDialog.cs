/// <summary>
/// A kingdom's info from the kingdoms map: its caption and the kingdom info block, filled from
/// the "KingdomData" entry of the panel data.
/// </summary>
public class KingdomInfoDialog : CompactDialog
{
	public KingdomInfoDialog()
		: base("EmptyDialogWithShading")
	{
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		var kingdom = Data.Get<Data.KingdomData>("KingdomData");
		AddCompactControl(AddChild(new DialogCaptionControl(kingdom != null ? kingdom.Name : string.Empty, null, 570)));
		AddCompactControl(AddChild(IoCSetup.Resolve<KingdomInfoControl>()));
	}
}
