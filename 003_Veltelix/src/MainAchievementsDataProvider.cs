/*
 * Feeds the achievements blocks with the opened competition's own league, checkpoints and points.
 * Because it reports itself as main data, the block may advance the current checkpoint to the
 * server's id and use clan wording for alliance competitions.
 */
using System.Collections.Generic;
using Data;
using Braredex.Vikings.Server.API.Dictionary;

namespace Assets.Core.Scripts.NGUIScripts.Dynamic.Panels.CompetitionsPanel.
    CompetitionInfoTab.Achievements
{
    public class MainAchievementsDataProvider : AchievementsDataProvider
    {
        public override bool IsMainData
        {
            get { return true; }
        }

        /// <summary>
        /// Always visible for non-alliance competitions. Alliance competitions need the user to be
        /// in an alliance, and kingdom ones also need kingdom membership.
        /// </summary>
        public override bool IsTabVisible
        {
            get
            {
                return !IsAllianceCompetition ||
                       (CoreBase.Game.User.HasAlliance() &&
                        (!Competition.IsKingdom || CoreBase.Game.CompetitionsManager.KingdomCompetitionIsMember(Competition)));
            }
        }

        /// <summary>
        /// Warns only for kingdom competitions in which either flag says points cannot be gained;
        /// reads Competition, so the entry has to exist.
        /// </summary>
        public override bool IsProgressWarning
        {
            get
            {
                return Competition.IsKingdom && 
                    (!CompetitionOpened.CanAchieveAnyPoints || !CompetitionOpened.CanAchieveAlliancePoints);
            }
        }

        public override string ProgressWarningDescription
        {
            get { return Language.TeleportToOldKingdoms_Dialog.YouMovedKingdomAnnouncementCompetition; }
        }
        
        public override CompetitionLeagueType LeagueType
        {
            get { return CompetitionOpened.LeagueType; }
        }

        public override Dictionary<int, CompetitionCheckPoint> CheckPoints
        {
            get { return CompetitionOpened.CheckPoints; }
        }
        
        public override double Points
        {
            get { return CompetitionOpened.Points; }
        }
    }
} 
