/*
 * Chooses which description, bonus and achievement blocks the competition info tab adds to its
 * scroll for a given competition. The choice depends on the competition type, whether it is a
 * kingdom competition, the competitions manager's active, preview and member checks, and whether
 * the user has an alliance. For a user with an alliance, AddKvkDescription hands off to
 * AddBigCompetitionDescription. AddMainInfo picks either an achievement view or a main info block
 * kept in _mainInfoBlock. Blocks appear in the order they are added, so the AddScrollSpacing calls
 * between them set the vertical gaps.
 */
using Data;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

namespace Veltelix
{
    public class CompetitionInfoTab : global::CompetitionInfoTab
    {
        public CompetitionInfoTab() : base()
        {

        }


        protected override void CreateCompetitionDescription(CompetitionData data)
        {
            // KingsTower competitions get no alliance description; every type gets the spacing and
            // the description block.
            if (data.CompetitionsType != CompetitionsType.KingsTower)
            {
                _scroll.AddChild<CompetitionAllianceDescriptionControl>(
                    new CompetitionAllianceDescriptionControl(data.CompetitionsType));
            }

            AddScrollSpacing();
            _scroll.AddChild<CompetitionDescriptionBlock>(new CompetitionDescriptionBlock(data.CompetitionsType));
        }


        /// <summary>
        /// isAlliance is not read here. Without an alliance, the tab adds a description control
        /// whose third argument is false, then spacing, then an alliance description and a compress
        /// button.
        /// </summary>
        protected override void AddKvkDescription(bool isAlliance, CompetitionData data)
        {
            if (CoreBase.Game.User.HasAlliance())
            {
                AddBigCompetitionDescription(data);
            }
            else
            {
                ICompressableBlock compressableBlockDesc = _scroll.AddChild<CompetitionDescriptionControl>(
                    IoCSetup.Resolve<CompetitionDescriptionControl>(data.CompetitionsType, data.IsKingdom, false));

                AddScrollSpacing();

                ICompressableBlock compressableBlockAlliance = _scroll.AddChild<CompetitionAllianceDescriptionControl>(
                    new CompetitionAllianceDescriptionControl(data.CompetitionsType));

                // The compress button is resolved with the alliance description block, passed as
                // ICompressableBlock.
                _scroll.AddChild<CompetitionCompressButton>(
                    IoCSetup.Resolve<CompetitionCompressButton>(compressableBlockAlliance));
            }
        }


        protected override void AddBigCompetitionDescription(CompetitionData data)
        {
            // True when the competition is a kingdom one that is active or in preview, or the user
            // is an alliance battle member in InProgress or ClosedPromo, and presents are not yet
            // received. For example, an active kingdom competition with ReceivedPresents set gives
            // false, so no bonus block is added.
            bool isFarmingOrAllianceBattleAndPresentsAreOpened =
                ((data.IsKingdom && (CoreBase.Game.CompetitionsManager.KingdomCompetitionIsActive(data) ||
                                     CoreBase.Game.CompetitionsManager.KingdomCompetitionIsPreview(data))) ||
                 AllianceBattleHelper.GetCustom(data).IsAllianceBattleMember(CompetitionStatus.InProgress,
                     CompetitionStatus.ClosedPromo)) && !data.ReceivedPresents;

            var competitionQuestsList =
                            _scroll.AddChild<CompetitionDescriptionControl>(IoCSetup.Resolve<CompetitionDescriptionControl>(data.CompetitionsType, data.IsKingdom, isFarmingOrAllianceBattleAndPresentsAreOpened));

            if (isFarmingOrAllianceBattleAndPresentsAreOpened)
            {
                AddScrollSpacing();
                _scroll.AddChild<KingdomsCompetitionBonusItemsBlock>(
                    IoCSetup.Resolve<KingdomsCompetitionBonusItemsBlock>(data));
            }
        }

        protected override void AddMainInfo(CompetitionData data)
        {
            // Kingdom competitions whose opened personal achievements have at least one checkpoint
            // show an achievement view; all other cases build the main info block.
            if (data.IsKingdom && CoreBase.Game.User.CompetitionOpened.PersonalAchievementsData != null &&
                    CoreBase.Game.User.CompetitionOpened.PersonalAchievementsData.CheckPoints.Count > 0)
            {
                // Kingdom members with an alliance get the tabbed achievements; everyone else gets
                // one content block fed by the Main provider.
                if (CoreBase.Game.CompetitionsManager.KingdomCompetitionIsMember(data) && CoreBase.Game.User.HasAlliance())
                {
                    _scroll.AddChild<Assets.Core.Scripts.NGUIScripts.Dynamic.Panels.CompetitionsPanel.CompetitionInfoTab.Achievements.CompetitionAchievementsTabs>(
                        new Assets.Core.Scripts.NGUIScripts.Dynamic.Panels.CompetitionsPanel.CompetitionInfoTab.Achievements.CompetitionAchievementsTabs());
                }
                else
                {
                    _scroll.AddChild<Assets.Core.Scripts.NGUIScripts.Dynamic.Panels.CompetitionsPanel.CompetitionInfoTab.Achievements.KvkCompetitionAchievementTabContent>(
                        IoCSetup.Resolve<Assets.Core.Scripts.NGUIScripts.Dynamic.Panels.CompetitionsPanel.CompetitionInfoTab.Achievements.KvkCompetitionAchievementTabContent>(
                            Assets.Core.Scripts.NGUIScripts.Dynamic.Panels.CompetitionsPanel.CompetitionInfoTab.Achievements.AchievementsDataProvider.Main));
                }
            }
            else
            {
                _mainInfoBlock = _scroll.AddChild<CompetitionMainInfoControl>(
                new CompetitionMainInfoControl());
                Assets.Core.Scripts.NGUIScripts.Dynamic.Panels.CompetitionsPanel.CompetitionInfoTab.Achievements.MainAchievementsDataProvider provider =
                    Assets.Core.Scripts.NGUIScripts.Dynamic.Panels.CompetitionsPanel.CompetitionInfoTab.Achievements.AchievementsDataProvider.Main;
                // The caption is skipped only for an alliance competition when the user has no
                // alliance; the content block is added in every case.
                if (!provider.IsAllianceCompetition || CoreBase.Game.User.HasAlliance())
                {
                    _mainInfoBlock.AddChild<Assets.Core.Scripts.NGUIScripts.Dynamic.Panels.CompetitionsPanel.CompetitionInfoTab.Achievements.CompetitionAchievementsCaptionBlock>(
                        new Assets.Core.Scripts.NGUIScripts.Dynamic.Panels.CompetitionsPanel.CompetitionInfoTab.Achievements.CompetitionAchievementsCaptionBlock(provider));
                }

                _mainInfoBlock.AddChild<Assets.Core.Scripts.NGUIScripts.Dynamic.Panels.CompetitionsPanel.CompetitionInfoTab.Achievements.CompetitionAchievementTabContent>(
                    new Assets.Core.Scripts.NGUIScripts.Dynamic.Panels.CompetitionsPanel.CompetitionInfoTab.Achievements.CompetitionAchievementTabContent(provider));
            }
        }
    }
}
