/// <summary>
/// One thing a battle brought, in the gains of a report.
/// </summary>
public class ReportMailGainItem : ReportPresentItem
{
	public ReportMailGainItem(Data.PresentData presentData, string prefabName = "Mail/Report/Block/ReportMailGainItem")
		: base(presentData, prefabName)
	{
	}
}
