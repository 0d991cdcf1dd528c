/*
 * Builds the achievements tab of a kingdom-versus-kingdom competition from an
 * AchievementsDataProvider. When the provider marks the tab visible, an achievements block and
 * then either a warning or an info block go into one shared, lazily created main-info container,
 * followed by a separator. Tasks and rewards are appended after that whether or not the tab is
 * visible. Tasks are grouped by rule condition type inside a collapsible list, and rewards become
 * one expandable list per checkpoint. Virtual hooks let subclasses change the spacing and the
 * blocks that are added.
 */
using Braredex.Vikings.Server.API.Dictionary;
using System.Collections.Generic;

namespace Assets.Core.Scripts.NGUIScripts.Dynamic.Panels.CompetitionsPanel.CompetitionInfoTab.Achievements
{
    public class KvkCompetitionAchievementTabContent : DynamicControl
    {
        protected readonly AchievementsDataProvider DataProvider;

        protected CompetitionMainInfoControl MainInfoControl;

        /// <summary>
        /// Set to true before the three rule groups are added and cleared after the first non-empty
        /// group, so only that group's title is flagged as the first.
        /// </summary>
        private bool _isFirstTaskGroup;

        public KvkCompetitionAchievementTabContent(AchievementsDataProvider dataProvider):
            base("Competitions/Achievements/CompetitionAchievementTabContent")
        {
            DataProvider = dataProvider;
        }

        /// <summary>
        /// The achievements block is added before the warning or info block, so both appear in that
        /// order inside the same main container.
        /// </summary>
        protected override void CreateControls()
        {
            base.CreateControls();
            if(DataProvider.IsTabVisible)
            {
                AddCompetitionAchievementsBlock();

                if(DataProvider.IsProgressWarning)
                {
                    AddWarningBlock();
                }
                else
                {
                    AddInfoBlock();
                }
                AddAchievementsBottomControlsSeparator();
            }           

            AddTasksAndAwards();         
        }

        /// <summary>
        /// Creates the container on the first call and reuses it afterwards, so every block placed
        /// through this method shares one parent.
        /// </summary>
        protected virtual DynamicControl GetMainLayer()
        {
            if(MainInfoControl == null)
            {
                MainInfoControl = AddChild<CompetitionMainInfoControl>();
            }
            return MainInfoControl;
        }

        protected virtual void AddAchievementsBottomControlsSeparator()
        {
            AddChild(new VBorderSpacingControl(5));
        }

        protected virtual void AddBottomControlsSeparator(DynamicControl control)
        {
            control.AddChild(new VBorderSpacingControl(5));
        }

        /// <summary>
        /// Called just before each non-empty rule group's title. The base version adds nothing.
        /// </summary>
        protected virtual void AddRuleSpacing(KvkCompetitionTasksListControl block, CompetitionConditionRuleType type)
        {
        }

        protected virtual void AddInfoBlock()
        {
            GetMainLayer().AddChild<CompetitionAchievementsInfoBlock>(new CompetitionAchievementsInfoBlock(DataProvider));
        }

        protected virtual void AddWarningBlock()
        {
            GetMainLayer().AddChild<CompetitionPersonalAchievementsWarningControl>(
                new CompetitionPersonalAchievementsWarningControl(DataProvider.ProgressWarningDescription));
        }

        protected virtual void AddCompetitionAchievementsBlock()
        {
            var block = IoCSetup.Resolve<CompetitionAchievementsBlock>(DataProvider);
            GetMainLayer().AddChild(block);
        }

        protected virtual void AddTasksAndAwards()
        {
            AddTasks();
            AddBottomControlsSeparator(this);
            // The reward heading sits between the task list and the checkpoint award lists, with a
            // separator on each side.
            AddChild(new CompetitionTitleControl(Language.DailyCompetitions_Dialog.Reward));
            AddBottomControlsSeparator(this);
            AddAwards();
        }

        private void AddTasks()
        {
            // The list control applies its saved collapsed state to every child added below, so
            // task rows can start hidden.
            var block = AddChild(new KvkCompetitionTasksListControl(DataProvider.Competition.CompetitionsType));
            block.AddChild(new KvkCompetitionTasksTitleControl());
            AddBottomControlsSeparator(block);

            var conditionFirst = new List<CompetitionData.RuleData>();
            var conditionSecond = new List<CompetitionData.RuleData>();
            var conditionThird = new List<CompetitionData.RuleData>();

            // Rules of the three grouped types are collected first, and any other condition type
            // is added at once. Those other rows therefore appear above all grouped rows, in their
            // original order.
            foreach(var data in DataProvider.CompetitionOpened.Rules)
            {
                switch(data.ConditionType)
                {
                    case CompetitionConditionRuleType.Main:
                        conditionFirst.Add(data);
                        break;                 
                    case CompetitionConditionRuleType.Base:
                        conditionSecond.Add(data);
                        break;
                    case CompetitionConditionRuleType.Extra:
                        conditionThird.Add(data);
                        break;

                    default:
                        block.AddChild(new CompetitionTasksListItemControl(data.Type, data.Value));
                        break;
                }
            }

            _isFirstTaskGroup = true;

            // Groups are always shown in the order Main, Base, Extra, whatever their order in
            // Rules. For example, rules [Extra, Main] put the Main title first, flagged as the
            // first group, and then the Extra title.
            AddTasksBlock(block, conditionFirst, CompetitionConditionRuleType.Main);
            AddTasksBlock(block, conditionSecond, CompetitionConditionRuleType.Base);
            AddTasksBlock(block, conditionThird, CompetitionConditionRuleType.Extra);

            AddBottomControlsSeparator(block);
        }

        private void AddTasksBlock(KvkCompetitionTasksListControl block, List<CompetitionData.RuleData> data, CompetitionConditionRuleType type )
        {
            // An empty group adds nothing: no spacing hook call, no title, no items and no
            // trailing separator.
            if (data.Count > 0)
            {
                AddRuleSpacing(block,type);
                block.AddChild(new CompetitionRuleTitle(type, _isFirstTaskGroup));
                _isFirstTaskGroup = false;

                foreach (var rule in data)
                {
                    block.AddChild(new CompetitionTasksListItemControl(rule.Type, rule.Value));
                }

                AddBottomControlsSeparator(block);
            }
        }

        private void AddAwards()
        {
            // Adds one expandable award list per checkpoint. Passing the provider makes each list
            // judge achievement against the provider's points.
            foreach(var point in DataProvider.CheckPoints)
            {
                this.AddChild(new KvkCompetitionAwardsListControl(point.Value, DataProvider));
            }         
        }
    }
}
