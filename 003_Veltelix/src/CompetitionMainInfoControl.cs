/// <summary>
/// The head of a competition's info tab; the blocks about the player's progress stack inside it.
/// </summary>
public class CompetitionMainInfoControl : DynamicControl
{
	public CompetitionMainInfoControl() : base("Competitions/CompetitionMainInfoControl")
	{
		IsFlexibleWidth = true;
	}
}
