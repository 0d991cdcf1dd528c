/*
 * Builds the horizontal achievements strip for a competition: one checkpoint block per checkpoint
 * with spacers between them, a league title, a points total and a progress bar for the current
 * checkpoint. All values are read through the AchievementsDataProvider given to the constructor,
 * and the Property fields are what the control's layout binds to. CreateControls builds the
 * blocks, fills them with UpdatePoints and UpdateView, then subscribes to competition events;
 * Clean removes those subscriptions. When AllianceType is true before CreateControls, alliance
 * join and leave events also refresh a details button, which either switches the parent tab
 * control or opens the alliance members panel.
 */
using Data;
using Braredex.Vikings.Server.API.Dictionary;
using System.Collections.Generic;
using System.Linq;
using EZData;
using UnityEngine;

namespace Assets.Core.Scripts.NGUIScripts.Dynamic.Panels.CompetitionsPanel.
    CompetitionInfoTab.Achievements
{
    public class CompetitionAchievementsBlock : DynamicControl
    {
        /// <summary>
        /// Fixed for the block's lifetime; every computed value reads through it, so it has to
        /// describe the competition this block shows.
        /// </summary>
        protected readonly AchievementsDataProvider DataProvider;
        private readonly Property<string> _privateLeagueTitleProperty = new Property<string>();
        private readonly Property<int> _privateLeagueTypeProperty = new Property<int>();
        private readonly Property<string> _privateScoresTextProperty = new Property<string>();
        private readonly Property<string> _privateScoresValueProperty = new Property<string>();
        private readonly Property<float> _privateScrollValueProperty = new Property<float>();
        private readonly Property<string> _privateScrollLabelProperty = new Property<string>();
        private readonly Property<string> _privateCurrentLevelProperty = new Property<string>();
        private readonly Property<string> _privateCurrentCheckPointProperty = new Property<string>();
        private readonly Property<string> _privateNextCheckPointProperty = new Property<string>();
        private readonly Property<string> _privateNextLevelProperty = new Property<string>();
        private readonly Property<bool> _privateDetailsEnableProperty = new Property<bool>();
        private readonly Property<string> _privateDetailsButtonTextProperty = new Property<string>();
        private readonly Property<bool> _privateAllianceTypeProperty = new Property<bool>();
        /// <summary>
        /// Filled in CreateControls in checkpoint order; UpdatePoints indexes it by position in the
        /// sorted checkpoint list, so its count has to match the provider's checkpoint count.
        /// </summary>
        protected readonly List<CompetitionCheckPointBlcok> CheckPointBlocks =
            new List<CompetitionCheckPointBlcok>();

        public CompetitionAchievementsBlock(AchievementsDataProvider dataProvider)
            : base("Competitions/Achievements/CompetitionAchievementsBlock")
        {
            DataProvider = dataProvider;
            _layoutType = LayoutType.Horizontal;
            // Only read in CreateControls, so it must be set to true before controls are created
            // for the alliance texts and handlers to be set up.
            AllianceType = false;
        }

        public Property<string> LeagueTitleProperty
        {
            get
            {
                return _privateLeagueTitleProperty;
            }
        }

        public string LeagueTitle
        {
            get
            {
                return LeagueTitleProperty.GetValue();
            }
            set
            {
                LeagueTitleProperty.SetValue(value);
            }
        }
        public Property<int> LeagueTypeProperty
        {
            get
            {
                return _privateLeagueTypeProperty;
            }
        }

        public int LeagueType
        {
            get
            {
                return LeagueTypeProperty.GetValue();
            }
            set
            {
                LeagueTypeProperty.SetValue(value);
            }
        }
        public Property<string> ScoresTextProperty
        {
            get
            {
                return _privateScoresTextProperty;
            }
        }

        public string ScoresText
        {
            get
            {
                return ScoresTextProperty.GetValue();
            }
            set
            {
                ScoresTextProperty.SetValue(value);
            }
        }
        public Property<string> ScoresValueProperty
        {
            get
            {
                return _privateScoresValueProperty;
            }
        }

        public string ScoresValue
        {
            get
            {
                return ScoresValueProperty.GetValue();
            }
            set
            {
                ScoresValueProperty.SetValue(value);
            }
        }
        public Property<float> ScrollValueProperty
        {
            get
            {
                return _privateScrollValueProperty;
            }
        }

        public float ScrollValue
        {
            get
            {
                return ScrollValueProperty.GetValue();
            }
            set
            {
                ScrollValueProperty.SetValue(value);
            }
        }
        public Property<string> ScrollLabelProperty
        {
            get
            {
                return _privateScrollLabelProperty;
            }
        }

        public string ScrollLabel
        {
            get
            {
                return ScrollLabelProperty.GetValue();
            }
            set
            {
                ScrollLabelProperty.SetValue(value);
            }
        }
        public Property<string> CurrentLevelProperty
        {
            get
            {
                return _privateCurrentLevelProperty;
            }
        }

        public string CurrentLevel
        {
            get
            {
                return CurrentLevelProperty.GetValue();
            }
            set
            {
                CurrentLevelProperty.SetValue(value);
            }
        }
        public Property<string> CurrentCheckPointProperty
        {
            get
            {
                return _privateCurrentCheckPointProperty;
            }
        }

        public string CurrentCheckPoint
        {
            get
            {
                return CurrentCheckPointProperty.GetValue();
            }
            set
            {
                CurrentCheckPointProperty.SetValue(value);
            }
        }
        public Property<string> NextCheckPointProperty
        {
            get
            {
                return _privateNextCheckPointProperty;
            }
        }

        public string NextCheckPoint
        {
            get
            {
                return NextCheckPointProperty.GetValue();
            }
            set
            {
                NextCheckPointProperty.SetValue(value);
            }
        }
        public Property<string> NextLevelProperty
        {
            get
            {
                return _privateNextLevelProperty;
            }
        }

        public string NextLevel
        {
            get
            {
                return NextLevelProperty.GetValue();
            }
            set
            {
                NextLevelProperty.SetValue(value);
            }
        }
        public Property<bool> DetailsEnableProperty
        {
            get
            {
                return _privateDetailsEnableProperty;
            }
        }

        public bool DetailsEnable
        {
            get
            {
                return DetailsEnableProperty.GetValue();
            }
            set
            {
                DetailsEnableProperty.SetValue(value);
            }
        }
        public Property<string> DetailsButtonTextProperty
        {
            get
            {
                return _privateDetailsButtonTextProperty;
            }
        }

        public string DetailsButtonText
        {
            get
            {
                return DetailsButtonTextProperty.GetValue();
            }
            set
            {
                DetailsButtonTextProperty.SetValue(value);
            }
        }
        public Property<bool> AllianceTypeProperty
        {
            get
            {
                return _privateAllianceTypeProperty;
            }
        }

        public bool AllianceType
        {
            get
            {
                return AllianceTypeProperty.GetValue();
            }
            set
            {
                AllianceTypeProperty.SetValue(value);
            }
        }
        /// <summary>
        /// Does nothing, not even the click sound, unless there is an opened competition, the user
        /// is in an alliance and the competition entry exists.
        /// </summary>
        public void DetailsButtonClick()
        {
            if (DataProvider.CompetitionOpened == null || CoreBase.Game.User.Alliance == null)
                return;

            if (DataProvider.Competition == null)
                return;

            SoundManager.Instance.PlaySoundByName("click_base");

            // Kingdom and alliance-battle competitions select index 3 of the enclosing TabControl
            // instead of opening a panel; CompetitionInfoPanel puts the clansmen tab at that index
            // when it adds it for those types.
            if (DataProvider.Competition.IsKingdom || DataProvider.Competition.IsAllianceBattle)
            {
                var tabs = FindParent<TabControl>();
                if (tabs != null)
                    tabs.SetSelectedIndex(3);
            }
            else
            {
                // Other competitions open the alliance members panel, passing the opened
                // competition's timer id as its timerId.
                var data = new PanelData();
                data.Set("timerId", DataProvider.CompetitionOpened.TimerId);
                PanelManager.Instance.OpenPanel(IoCSetup.ResolveType<CompetitionAllianceMembersPanel>(), data);
            }
        }

        public override Transform ContentTransform
        {
            get { return Find("Content"); }
        }

        public override void Clean()
        {
            base.Clean();
            // Cleared so that a later CreateControls adds blocks from index 0 again; the handler
            // removals below pair with the additions in CreateControls and InitAllianceTexts.
            CheckPointBlocks.Clear();
            CoreBase.Game.CompetitionsManager.UpdatePoints -= EventUpdatePointsHandler;
            CoreBase.Game.CompetitionsManager.Opened-= EventOpenedHandler;
            CoreBase.Game.CompetitionsManager.UpdateStatus -= EventUpdateStatusHandler;
            CoreBase.Server.Alliance.AllianceAdded-= AllianceAddedHandler;
            CoreBase.Server.Alliance.AllianceRemoved-= AllianceRemovedHandler;
        }

        protected override void CreateControls()
        {   
            base.CreateControls();

            // Without an opened competition or its entry, no blocks are built and no events are
            // subscribed, so the strip stays empty until it is created again.
            if (DataProvider.CompetitionOpened == null)
                return;

            if (DataProvider.Competition == null)
                return;

            // For N checkpoints this adds N blocks and N-1 spacers, e.g. 3 checkpoints give block,
            // spacer, block, spacer, block.
            for (var n = 0; n < DataProvider.CheckPoints.Count; n++)
            {
                CheckPointBlocks.Add(AddChild(new CompetitionCheckPointBlcok()));
                if (n < DataProvider.CheckPoints.Count - 1)
                    AddBeetwenBlocksSpacingControl();
            }

            ScoresText = string.Format("{0}:", IsAllianceData ? Language.DailyCompetitions_Dialog.ClanPoints : Language.DailyCompetitions_Dialog.Points);

            // Must run after the loop above, since UpdatePoints writes into CheckPointBlocks by
            // index.
            UpdatePoints();
            UpdateView();
 
            if (AllianceType)
                InitAllianceTexts();

            // Subscribed after the first fill, so the handlers only refresh a view that already
            // exists.
            CoreBase.Game.CompetitionsManager.UpdatePoints += EventUpdatePointsHandler;
            CoreBase.Game.CompetitionsManager.Opened += EventOpenedHandler;
            CoreBase.Game.CompetitionsManager.UpdateStatus += EventUpdateStatusHandler;
        }

        protected virtual void AddBeetwenBlocksSpacingControl()
        {
            AddChild(new SpacingControl(1, 0));
        }
        
        /// <summary>
        /// Also subscribes to alliance add and remove, which Clean removes again.
        /// </summary>
        protected virtual void InitAllianceTexts()
        {
            UpdateDetailsEnable();
            DetailsButtonText = Language.Common.Information;
            CoreBase.Server.Alliance.AllianceAdded += AllianceAddedHandler;
            CoreBase.Server.Alliance.AllianceRemoved += AllianceRemovedHandler;
        }

        /// <summary>
        /// Recomputes the points total, the current checkpoint and every block's bar fill, then
        /// pushes the current block's numbers into the strip's own properties.
        /// </summary>
        protected virtual void UpdatePoints()
        {
            var points = System.Math.Round(DataProvider.Points);

            ScoresValue = Helper.FormatNumberWithSeparator(points);

            // A copy sorted ascending by threshold, so positions follow thresholds rather than
            // dictionary key order.
            var checkPoints = new List<CompetitionCheckPoint>(DataProvider.CheckPoints.Values);
            checkPoints.Sort((a, b) => a.Value.CompareTo(b.Value));
            
            var currentBlock = GetCurrentBlockByPoints(points, checkPoints);

            // For main data the server's current checkpoint id can move the current block forward
            // but never back; the id is compared as a position in the sorted list.
            if (DataProvider.IsMainData && DataProvider.CurrentCheckPointId > currentBlock)
                currentBlock = DataProvider.CurrentCheckPointId;

            // Steps back one when the index reaches the count, e.g. 3 checkpoints and an id of 3
            // give block 2.
            if (currentBlock >= checkPoints.Count)
                currentBlock--;

            for (var n = 0; n < checkPoints.Count; n++)
            {
                var prevPoint = n > 0 ? checkPoints[n - 1].Value : 0;
                double scrollValue = 0;

                var isCurrent = currentBlock == n;
                // Blocks before the current one show full (1); the current and later blocks get
                // the share of the span from the previous threshold to their own. E.g. thresholds
                // 100 and 300 with 200 points give (200-100)/(300-100) = 0.5 for block 1; a later
                // block whose previous threshold the points have not reached gets a value below
                // zero.
                scrollValue = 1;
                if (n >= currentBlock)
                    scrollValue = (points - prevPoint) / (checkPoints[n].Value - prevPoint);

                CheckPointBlocks[n].IsCurrent = isCurrent;
                CheckPointBlocks[n].ScrollValue = (float)scrollValue;

                if (!CheckPointBlocks[n].IsCurrent)
                    continue;

                // Only the current block feeds the strip: levels n and n+1 with the previous and
                // own thresholds, e.g. block 1 of thresholds 100 and 300 shows level 1 at 100 and
                // level 2 at 300.
                ScrollValue = (float)scrollValue;
                CurrentLevel = Helper.FormatNumberWithSeparator(n, " ");
                CurrentCheckPoint = Helper.FormatNumberWithSeparator(n > 0 ? checkPoints[n - 1].Value : 0);
                NextLevel = Helper.FormatNumberWithSeparator(n + 1, " ");
                NextCheckPoint = Helper.FormatNumberWithSeparator(checkPoints[n].Value);
                ScrollLabel = string.Format(Language.DailyCompetitions_Dialog.PositionInRanking, NextLevel, Helper.FormatNumberWithSeparator(checkPoints.Count));
            }
            Update();
        }

        /// <summary>
        /// Returns the first position whose span from the previous threshold (0 for the first) up
        /// to its own contains the points, or the last position once its previous threshold is
        /// reached. E.g. thresholds 100, 300, 600 with 350 points: position 0 gives 3.5, position 1
        /// gives 1.25, position 2 gives 0.17, so 2; 1000 points also give 2 because it is the last.
        /// Negative points, or no match, give 0.
        /// </summary>
        private int GetCurrentBlockByPoints(double points, List<CompetitionCheckPoint> checkPoints)
        {
            if (points < 0)
                return 0;

            for (var n = 0; n < checkPoints.Count; n++)
            {
                var prevPoint = n > 0 ? checkPoints[n - 1].Value : 0;

                var scrollValue = (points - prevPoint) / (checkPoints[n].Value - prevPoint);

                var isCurrent = scrollValue >= 0 && (scrollValue < 1 || n == checkPoints.Count - 1);
                if (isCurrent)
                    return n;
            }
            return 0;
        }

        /// <summary>
        /// Closes the parent panel when the competition entry has gone; otherwise shows the league
        /// name from the language table indexed by the league type, plus the numeric type for the
        /// layout.
        /// </summary>
        private void UpdateView()
        {
            if (DataProvider.CompetitionOpened == null)
                return;

            if (DataProvider.Competition == null)
            {
                PanelManager.Close(ParentPanel);
                return;
            }

            LeagueTitle = (string)Language.DailyCompetitions_Dialog.LeagueName[(int)DataProvider.LeagueType];
            LeagueType = (int)DataProvider.LeagueType;
        }

        /// <summary>
        /// Same guards as UpdateView, but only refreshes whether the details button is enabled.
        /// </summary>
        private void UpdateAllianceView()
        {
            if (DataProvider.CompetitionOpened == null)
                return;

            if (DataProvider.Competition == null)
            {
                PanelManager.Close(ParentPanel);
                return;
            }

            UpdateDetailsEnable();
        }

        /// <summary>
        /// Ignores updates while nothing is opened; otherwise recomputes everything from the
        /// provider rather than from the argument.
        /// </summary>
        private void EventUpdatePointsHandler(CompetitionData competitionData)
        {
            if (DataProvider.CompetitionOpened == null)
                return;

            UpdatePoints();
        }

        private void EventUpdateStatusHandler(CompetitionData competitionData)
        {
            UpdateView();
        }

        /// <summary>
        /// Unsubscribes itself at the first Opened event, so only that first open refreshes the
        /// league here; later changes arrive through UpdateStatus.
        /// </summary>
        private void EventOpenedHandler(CompetitionData competitionData)
        {
            CoreBase.Game.CompetitionsManager.Opened -= EventOpenedHandler;
            UpdateView();
        }

        private void AllianceAddedHandler(AllianceData allianceData)
        {
            UpdateAllianceView();
        }

        private void AllianceRemovedHandler()
        {
            UpdateAllianceView();
        }

        /// <summary>
        /// Enabled only when the user has an alliance and the competition is in Announcement or
        /// Closed status. Reads Competition without a null check, so callers reach it only after
        /// the entry has been checked.
        /// </summary>
        private void UpdateDetailsEnable()
        {
            var competition = DataProvider.Competition;

            DetailsEnable = CoreBase.Game.User.HasAlliance() &&
                            (competition.CompetitionStatus == CompetitionStatus.Announcement ||
                             competition.CompetitionStatus == CompetitionStatus.Closed);
        }

        /// <summary>
        /// Clan wording is used only for main data of alliance-type competitions; personal data
        /// always uses the plain points label.
        /// </summary>
        private bool IsAllianceData
        {
            get { return DataProvider.IsMainData && DataProvider.IsAllianceCompetition; }
        }
    }
} 
