/// <summary>
/// The head of a temple mail whose harvest failed.
/// </summary>
public class ReportResourcesFailedBlock : ReportMailBattleBlock
{
	public ReportResourcesFailedBlock() : base("ReportResourcesFailedBlock")
	{
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		ActionText = Language.Mail_Dialog.UnsuccessfulGoldHarvest;
		ActionTextColor = "FF0000";
	}
}
