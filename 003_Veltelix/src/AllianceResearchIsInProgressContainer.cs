/// <summary>
/// Another alliance research is already being studied.
/// </summary>
public class AllianceResearchIsInProgressContainer : WorldLocationTextBlock
{
	public AllianceResearchIsInProgressContainer() : base(Language.Researches_Dialog.YouCantResearchNowAnotherOneIsInProgress, "Research/AllianceResearchIsInProgressContainer")
	{
	}
}
