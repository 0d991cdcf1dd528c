/*
 * Shows the achievements heading, using the clan wording when the provider's competition is
 * alliance-based; the text is set once in the constructor and not refreshed afterwards.
 */
using EZData;

namespace Assets.Core.Scripts.NGUIScripts.Dynamic.Panels.CompetitionsPanel.
    CompetitionInfoTab.Achievements
{
    public class CompetitionAchievementsCaptionBlock : DynamicControl 
    {
        private readonly Property<string> _privateCaptionProperty = new Property<string>();

        public CompetitionAchievementsCaptionBlock(AchievementsDataProvider dataProvider) 
            : base("Competitions/Achievements/CompetitionAchievementsCaptionBlock")
        {
            // Reads IsAllianceCompetition, so the opened competition's entry has to exist when
            // this block is constructed.
            Caption = dataProvider.IsAllianceCompetition ?
                Language.DailyCompetitions_Dialog.ClanAchievements :
                Language.DailyCompetitions_Dialog.Achievements;
        }

        public Property<string>  CaptionProperty {
            get {
                return _privateCaptionProperty;
            } 
        }

        public string Caption
        {
            get
            {
                return CaptionProperty.GetValue();
            }
            set
            {
                CaptionProperty.SetValue(value);
            }
        }
    }
}
