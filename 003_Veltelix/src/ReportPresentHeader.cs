/// <summary>
/// The head of a present mail: who sent the resources.
/// </summary>
public class ReportPresentHeader : ReportMailBattleBlock
{
	public ReportPresentHeader() : base("ReportPresentHeader")
	{
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		if (Resources != null && Resources.Sender != null)
			ActionText = DataHelper.GetUserName(Resources.Sender);
	}
}
