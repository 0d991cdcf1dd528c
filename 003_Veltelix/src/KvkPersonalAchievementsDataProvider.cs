/*
 * Feeds the achievements blocks with the personal side of the opened competition: league,
 * checkpoints and points all come from its personal achievements data and personal points. It is
 * never main data, so the block never advances the current checkpoint from the server id, and its
 * tab is always visible.
 */
using System.Collections.Generic;
using Braredex.Vikings.Server.API.Dictionary;

namespace Assets.Core.Scripts.NGUIScripts.Dynamic.Panels.CompetitionsPanel.
    CompetitionInfoTab.Achievements
{
    public class KvkPersonalAchievementsDataProvider : AchievementsDataProvider
    {
        public override bool IsMainData
        {
            get { return false; }
        }

        public override bool IsTabVisible
        {
            get { return true; }
        }

        /// <summary>
        /// Warns whenever either flag says points cannot be gained. Unlike the main provider, it
        /// does not check for a kingdom competition.
        /// </summary>
        public override bool IsProgressWarning
        {
            get
            {
                return !CompetitionOpened.CanAchieveAnyPoints || !CompetitionOpened.CanAchieveAlliancePoints;
            }
        }

        public override string ProgressWarningDescription
        {
            get { return Language.KingdomsWar.YouCannotGetPersonalPointsDuringEvent; }
        }

        public override CompetitionLeagueType LeagueType
        {
            get { return CompetitionOpened.PersonalAchievementsData.LeagueType; }
        }

        public override Dictionary<int, CompetitionCheckPoint> CheckPoints
        {
            get { return CompetitionOpened.PersonalAchievementsData.CheckPoints; }
        }

        /// <summary>
        /// Personal points, which the achievements block rounds before placing them among the
        /// checkpoints.
        /// </summary>
        public override double Points
        {
            get { return CompetitionOpened.PersonalPoints; }
        }
    }
}
