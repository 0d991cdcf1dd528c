/// <summary>
/// Shown instead of the storehouse history while nobody has contributed yet.
/// </summary>
public class AllianceCityStoreHistoryEmpty : NoBlock
{
	public AllianceCityStoreHistoryEmpty() : base(Language.ClanCity.HistoryContributionsNoContributions_Text)
	{
	}
}
