/// <summary>
/// Another alliance research is already being studied.
/// </summary>
public class AllianceResearchIsInProgressContainer : WorldLocationTextBlock
{
	public AllianceResearchIsInProgressContainer() : base(Language.ClanCity.OnlyChiefAndEldersRightStartDraftStudying, "Research/AllianceResearchIsInProgressContainer")
	{
	}
}
