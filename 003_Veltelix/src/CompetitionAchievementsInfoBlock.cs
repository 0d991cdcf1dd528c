/*
 * Shows the explanatory text of the achievements section. The provider chooses both the layout
 * prefab and the message once, at construction, and neither is updated later.
 */
using EZData;

namespace Assets.Core.Scripts.NGUIScripts.Dynamic.Panels.CompetitionsPanel.
    CompetitionInfoTab.Achievements
{
    public class CompetitionAchievementsInfoBlock : DynamicControl 
    {
        private readonly Property<string> _privateTextProperty = new Property<string>();

        /// <summary>
        /// Personal data loads the personal prefab and main data loads the main one; the prefab
        /// name is built before the constructor body runs.
        /// </summary>
        public CompetitionAchievementsInfoBlock(AchievementsDataProvider dataProvider)
            : base(string.Format("Competitions/Achievements/{0}", 
            dataProvider.IsMainData ? "CompetitionMainAchievementsInfoBlock" : "CompetitionPersonalAchievementsInfoBlock"))
        {
            // Personal data always gets the note about rewards depending on the clan winning,
            // whatever the competition type; main data gets the per-player tasks text, or the
            // clan-total text for alliance competitions.
            if (!dataProvider.IsMainData)
            {
                Text = Language.KingdomsWar.YouWillAbleReceiveRewardPersonalAchievementYourClanWinsGobalCompetition;
            }
            else if (!dataProvider.IsAllianceCompetition)
            {
                Text = Language.DailyCompetitions_Dialog
                    .EarnPointsByCompletingFollowingTasksDependingOnNumberOfCompletedTasksAndAsResultScoredPointsWillChangeSizeOfRewardYouGetAfterCompletionOfCompetition;
            }
            else
            {
                Text = Language.DailyCompetitions_Dialog
                    .EarnPointsByCompletingQuestsSizeOfAwardsWillDependOnTotalPointsEarnedByAllParticipantsOfYourClanInCourseOfTheCompetition;
            }
        }

        public Property<string> TextProperty {
            get {
                return _privateTextProperty;
            } 
        }

        public string Text
        {
            get
            {
                return TextProperty.GetValue();
            }
            set
            {
                TextProperty.SetValue(value);
            }
        }
    }
}
