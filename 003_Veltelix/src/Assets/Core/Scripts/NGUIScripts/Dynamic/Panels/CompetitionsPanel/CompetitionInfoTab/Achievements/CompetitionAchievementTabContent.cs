/*
 * Builds the body of one achievements tab from an AchievementsDataProvider. CreateControls first
 * picks a header. If the provider's tab is hidden, main data gets a simple description and other
 * data gets an info block, plus a warning for users in an alliance. If the tab is visible, it gets
 * the achievements block and an info block. Every branch then appends a spacer, the task list
 * grouped by condition type, a reward title and one awards list per checkpoint. The spacing hooks
 * are empty here, so overrides can add spacing at fixed points without changing the order of
 * children.
 */
using System;
using System.Collections.Generic;
using Assets.Core.Scripts.NGUIScripts.Dynamic.Panels.CompetitionsPanel.CompetitionInfoTab;
using Assets.Core.Scripts.NGUIScripts.Dynamic.Panels.CompetitionsPanel.CompetitionInfoTab.Achievements;
using Data;
using EZData;
using static Language;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;
using Convert = System.Convert;

namespace Assets.Core.Scripts.NGUIScripts.Dynamic.Panels.CompetitionsPanel.CompetitionInfoTab.Achievements
{
    public class CompetitionAchievementTabContent : DynamicControl
    {
        protected readonly AchievementsDataProvider DataProvider;

        /// <summary>
        /// The base gets null where the other controls here pass a template path, and both
        /// flexible-size flags are set at once.
        /// </summary>
        public CompetitionAchievementTabContent(AchievementsDataProvider dataProvider) : base(null)
        {
            DataProvider = dataProvider;
            IsFlexibleHeight = IsFlexibleWidth = true;
        }

        protected override void CreateControls()
        {
            base.CreateControls();
            if (!DataProvider.IsTabVisible)
            {
                if (DataProvider.IsMainData)
                {
                    AddCompetitionSimpleDescriptionControl();
                }
                else
                {
                    AddDisableInfoBlock();
                }
            }
            else
            {
                AddCompetitionAchievementsBlock();
                AddInfoBlock();
            }
            // Runs after every header branch, so tasks and awards always follow whichever header
            // was chosen.
            AddAchievementsBottomControlsSeparator();
            AddTasksAndAwards();
        }

        protected virtual void AddAchievementsBottomControlsSeparator()
        {
            this.AddChild(new VBorderSpacingControl(5));
        }
        
        /// <summary>
        /// This hook, AddRuleSpacing and AddAwardSeparator add nothing in this class. Overrides
        /// decide the spacing before each rule group, after each group, between awards and after
        /// each checkpoint.
        /// </summary>
        protected virtual void AddBottomControlsSeparator(DynamicControl control)
        {
        }
        
        protected virtual void AddRuleSpacing(CompetitionTasksListControl block, CompetitionConditionRuleType type)
        {
        }
        
        protected virtual void AddAwardSeparator(DynamicControl control)
        {
        }
        
        protected virtual void AddInfoBlock()
        {
            this.AddChild(new CompetitionAchievementsInfoBlock(DataProvider));
        }

        protected virtual void AddDisableInfoBlock()
        {
            this.AddChild(new CompetitionAchievementsInfoBlock(DataProvider));
            // The warning is added only when the current user belongs to an alliance, and it uses
            // the control's default localized text.
            if (UserExtension.HasAlliance(CoreBase.Game.User))
            {
                this.AddChild(new CompetitionPersonalAchievementsWarningControl());
            }
        }
        
        protected virtual void AddCompetitionSimpleDescriptionControl()
        {
            this.AddChild(new CompetitionSimpleDescriptionControl());
        }

        private void AddWarningBlock()
        {
            this.AddChild(new CompetitionPersonalAchievementsWarningControl(DataProvider.ProgressWarningDescription));
        }

        protected virtual void AddCompetitionAchievementsBlock()
        {
            this.AddChild(IoCSetup.Resolve<CompetitionAchievementsBlock>(DataProvider));
        }
        
        protected virtual void AddTasksAndAwards()
        {
            AddTasks();
            AddBottomControlsSeparator(this);
            // The reward title sits between the task list, after its bottom-separator hook, and
            // the first checkpoint's awards.
            this.AddChild(new CompetitionTitleControl(Language.DailyCompetitions_Dialog.Reward));
            AddAwards();
        }

        private void AddTasks()
        {
            // Groups rules by ConditionType while keeping their original order within each group.
            // For example, rules r1:A, r2:B, r3:A become {A:[r1,r3], B:[r2]}.
            Dictionary<CompetitionConditionRuleType, List<CompetitionData.RuleData>> rules = new Dictionary<CompetitionConditionRuleType, List<CompetitionData.RuleData>>(EnumComparer.CompetitionConditionRuleType);
            foreach (CompetitionData.RuleData ruleData in DataProvider.CompetitionOpened.Rules)
            {
                List<CompetitionData.RuleData> list;
                if (!rules.TryGetValue(ruleData.ConditionType, out list))
                {
                    rules[ruleData.ConditionType] = list = new List<CompetitionData.RuleData>();
                }
                list.Add(ruleData);
            }
            var block = this.AddChild(new CompetitionTasksListControl());
            // Walks the enum in declaration order, so groups appear in enum order rather than in
            // Rules order. Types with no rules are skipped and get no title.
            foreach (CompetitionConditionRuleType type in Enum.GetValues(typeof(CompetitionConditionRuleType)))
            {
                List<CompetitionData.RuleData> list;
                if (!rules.TryGetValue(type, out list))
                {
                    continue;
                }
                AddTasksBlock(block, list, type);
            }
        }
        
        private void AddTasksBlock(CompetitionTasksListControl block, List<CompetitionData.RuleData> data, CompetitionConditionRuleType type)
        {
            // An empty list adds nothing, not even the rule spacing, the title or the trailing
            // separator.
            if (data.Count > 0)
            {
                AddRuleSpacing(block, type);
                block.AddChild(new CompetitionRuleTitle(type, isSubtitle: false));
                foreach (CompetitionData.RuleData competitionRuleData in data)
                {
                    block.AddChild(new CompetitionTasksListItemControl(competitionRuleData.Type, competitionRuleData.Value));
                }
                AddBottomControlsSeparator(block);
            }
        }

        private void AddAwards()
        {
            // Each checkpoint entry gets its own awards list control, in the enumeration order of
            // CheckPoints. A bottom-separator hook call follows each one.
            foreach (var pair in DataProvider.CheckPoints)
            {
                var checkPointControl = this.AddChild(new CompetitionAwardsListControl(pair.Value, DataProvider));
                for (int index = 0; index < pair.Value.Presents.Count; index++)
                {
                    checkPointControl.AddChild(IoCSetup.Resolve<CompetitionAwardsListItemControl>(pair.Value.Presents[index]));
                    // The separator goes only between presents. With 3 presents, it follows index
                    // 0 and index 1 but not index 2.
                    if (index < pair.Value.Presents.Count - 1)
                    {
                        AddAwardSeparator(checkPointControl);
                    }
                }
                AddBottomControlsSeparator(this);
            }
        }
    }
}
