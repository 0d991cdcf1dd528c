/*
 * When a competition has ended, only the competition-over controls are added. Returning null adds
 * no top spacing above them.
 */
namespace Veltelix
{
    public class CompetitionChatTab : global::CompetitionChatTab
    {
		public CompetitionChatTab()
        {
        }

		protected override void AddCompetitionChatEndControls(CompetitionData data)
		{
			AddCompetitionOver(data);
		}

		protected override VBorderSpacingControl AddTopSpacingOnCompetitionOver()
		{
			return null;
		}
    }
}
