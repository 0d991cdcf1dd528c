/*
 * Gives the achievements UI one view of the user's opened competition, so the same blocks can show
 * either the main or the personal checkpoints and points. The base class finds the opened
 * competition and its entry in the user's competitions dictionary by timer id. Subclasses supply
 * the league, checkpoints, points and progress-warning text. The two static instances are shared
 * by every caller rather than created per block.
 */
using System.Collections.Generic;
using Data;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;

namespace Assets.Core.Scripts.NGUIScripts.Dynamic.Panels.CompetitionsPanel.
    CompetitionInfoTab.Achievements
{
    public abstract class AchievementsDataProvider
    {
        public static readonly MainAchievementsDataProvider Main = new MainAchievementsDataProvider();
        public static readonly KvkPersonalAchievementsDataProvider KvkPersonal = new KvkPersonalAchievementsDataProvider();

        public CompetitionData CompetitionOpened
        {
            get { return CoreBase.Game.User.CompetitionOpened; }
        }

        public CompetitionData Competition
        {
            get
            {
                CompetitionData competitionData;
                // Looks up the full entry by the opened competition's timer id and yields null
                // when the dictionary has no such key; callers such as the achievements block
                // check for null before reading it.
                return CoreBase.Game.User.Competitions.TryGetValue(CompetitionOpened.TimerId, out competitionData)
                    ? competitionData
                    : null;
            }
        }
        
        public bool IsAllianceCompetition
        {
            get
            {
                // Reads Competition directly, so it needs the dictionary entry for the opened
                // timer id to exist.
                switch (Competition.CompetitionsType)
                {
                    case CompetitionsType.KingdomAlliance:
                    case CompetitionsType.GloryEmpire:
                    case CompetitionsType.AllianceBattle:
                    case CompetitionsType.Alliance:
                        return true;
                    default:
                        return false;
                }
            }
        }

        public int CurrentCheckPointId
        {
            get { return CompetitionOpened.CurrentCheckPointId; }
        }

        /// <summary>
        /// True only for the main provider; the achievements block uses it to choose clan wording,
        /// the info text and whether the server's checkpoint id may advance the current block.
        /// </summary>
        public abstract bool IsMainData { get; }
        public abstract bool IsTabVisible { get; }
        public abstract bool IsProgressWarning { get; }
        public abstract string ProgressWarningDescription { get; }


        public abstract CompetitionLeagueType LeagueType { get; }
        public abstract Dictionary<int, CompetitionCheckPoint> CheckPoints { get; }
        public abstract double Points { get; }
    }
}
