using Data;

/// <summary>
/// The resources that came with a resources mail.
/// </summary>
public class ReportMailResourcesCome : ReportMailResourceGain
{
	public ReportMailResourcesCome() : base("ReportMailResourcesCome")
	{
	}

	protected override BattleResourceData GetResources()
	{
		return Resources != null ? Resources.Resources : null;
	}
}
