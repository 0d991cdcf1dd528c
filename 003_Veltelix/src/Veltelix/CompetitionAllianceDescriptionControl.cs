/*
 * Shows a compressible membership note for one competition type. Initialize writes the full text.
 * UpdateText(true) shortens only the kingdoms-war text by dropping its second paragraph. PrefsKey
 * gives each competition type its own key for the compression state.
 */
using Braredex.Vikings.Server.API.Dictionary;
using CompetitionsType = Braredex.Vikings.Server.API.Dictionary.CompetitionsType;

namespace Veltelix
{
    public class CompetitionAllianceDescriptionControl : global::CompetitionAllianceDescriptionControl, ICompressableBlock
    {
        public CompetitionAllianceDescriptionControl(CompetitionsType competitionsType)
            : base(competitionsType, false, "Competitions/CompetitionAllianceDescriptionControl")
        {
        }

        public override Point PreferableSize
        {
            get
            {
                // The rendered height of the "Text" child is passed to the size controller as
                // messageHeight before the base size is computed, so the block grows with its
                // text.
                var textarea = NGUIMath.CalculateRelativeWidgetBounds(Find("Text"));
                var textHeight = (int)textarea.size.y;
                _preferableSizeController.SetParameter("messageHeight", textHeight);

                return base.PreferableSize;
            }
        }

        protected override void Initialize()
        {
            UpdateText(false);
        }

        public string PrefsKey
        {
			get 
			{
				// The enum name leads the key, for example
				// "AllianceCompetition:CompetitionDescriptionControl:Compression".
				return _competitionsType + ":CompetitionDescriptionControl:Compression";
			}
		}

        public void UpdateText(bool compressed)
		{
			switch (_competitionsType)
			{

				case CompetitionsType.AlsingCompetition:
					// Personal competitions leave Text unchanged.
					break;

				case CompetitionsType.AllianceCompetition:
					Text = Language.DailyCompetitions_Dialog.ToParticipateInThisKindOfCompetitionYouHaveToJoinClan;
					break;

				case CompetitionsType.KingdomsWarCompetitionUnquestionableUsage:
				case CompetitionsType.KingdomsWarCompetitionQuestionableUsage:
					Text = compressed ? Language.KingdomsWar.YouMustBeClanIfYouWantPersonalAndClanAchievements : (Language.KingdomsWar.YouMustBeClanIfYouWantPersonalAndClanAchievements + "\n\n" + Language.DailyCompetitions_Dialog.ThisCompetitionBetweenKingdomsWhichAnyJarl_Text1);
					break;

				case CompetitionsType.AllianceVsAllianceCompetition:
					Text = Language.DailyCompetitions_Dialog.ToParticipateInThisKindOfCompetitionYouHaveToJoinClan;
					break;

				case CompetitionsType.Undefined:
					Text = "Undefined";
					break;
			}
		}
	}
}
