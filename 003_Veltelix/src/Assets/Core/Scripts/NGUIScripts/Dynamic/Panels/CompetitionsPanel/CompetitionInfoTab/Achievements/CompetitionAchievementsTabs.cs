/*
 * Switches between achievement tab contents for the main competition and the personal kingdom-war
 * data. CreateControls builds the list of contents, adding the main tab only when its provider is
 * visible. It then reads a per-competition-type PlayerPrefs flag into FirstView and shows the
 * content at SelectedTabIndex. TabClick changes the index, persists the first-view flag when tab 1
 * is chosen, and re-runs the visibility pass. Contents are added to the hierarchy only the first
 * time they are shown.
 */
using System.Collections.Generic;
using Assets.Core.Scripts.NGUIScripts.Dynamic.Panels.CompetitionsPanel.CompetitionInfoTab.Achievements;
using EZData;
using UnityEngine;

namespace Assets.Core.Scripts.NGUIScripts.Dynamic.Panels.CompetitionsPanel.CompetitionInfoTab.Achievements
{
    public class CompetitionAchievementsTabs : DynamicControl
    {
        public CompetitionAchievementsTabs()
            : base("Competitions/Achievements/CompetitionAchievementsTabs")
        {
            
        }
        
        private readonly Property<int> _privateSelectedTabIndexProperty = new Property<int>();
        public Property<int> SelectedTabIndexProperty { get { return _privateSelectedTabIndexProperty; } }
        
        public int SelectedTabIndex
        {
            get { return SelectedTabIndexProperty.GetValue(); }
            set { SelectedTabIndexProperty.SetValue(value); }
        }
        
        /// <summary>
        /// Starts true and is overwritten in CreateControls from PlayerPrefs: a stored 0 or a
        /// missing key means true.
        /// </summary>
        private readonly Property<bool> _privateFirstViewProperty = new Property<bool>(true);
        public Property<bool> FirstViewProperty { get { return _privateFirstViewProperty; } }
        
        public bool FirstView
        {
            get { return FirstViewProperty.GetValue(); }
            set { FirstViewProperty.SetValue(value); }
        }
        
        private readonly Property<bool> _privateIsMainTabVisibleProperty = new Property<bool>(true);
        public Property<bool> IsMainTabVisibleProperty { get { return _privateIsMainTabVisibleProperty; } }
        
        public bool IsMainTabVisible
        {
            get { return IsMainTabVisibleProperty.GetValue(); }
            set { IsMainTabVisibleProperty.SetValue(value); }
        }

        /// <summary>
        /// Takes the index as object, and the (int) cast requires a boxed int.
        /// </summary>
        public void TabClick(object index)
        {
            SoundManager.Instance.PlaySoundByName("click_base");
            SelectedTabIndex = (int)index;
            // Picking tab 1 stores 1 under FirstViewKey. Every later CreateControls for the same
            // competition type therefore reads FirstView as false.
            if (SelectedTabIndex == 1)
            {
                PlayerPrefs.SetInt(FirstViewKey, 1);
                FirstView = false;
            }
            UpdateTabsVisibility();
        }

        public override Transform ContentTransform { get { return Find("Content"); } }

        protected override void CreateControls()
        {
            base.CreateControls();
            IsMainTabVisible = AchievementsDataProvider.Main.IsTabVisible;
            // The list indexes line up with SelectedTabIndex. When the main tab is hidden, the
            // list holds only the personal content, at index 0.
            _contents = new List<KvkCompetitionAchievementTabContent>(2);
            if (IsMainTabVisible)
            {
                _contents.Add(IoCSetup.Resolve<KvkCompetitionAchievementTabContent>(AchievementsDataProvider.Main));
            }
            _contents.Add(IoCSetup.Resolve<KvkCompetitionAchievementTabContent>(AchievementsDataProvider.KvkPersonal));
            FirstView = (PlayerPrefs.GetInt(FirstViewKey, 0) == 0);
            UpdateTabsVisibility(isCreating: true);
        }

        private List<KvkCompetitionAchievementTabContent> _contents;
        
        private void UpdateTabsVisibility(bool isCreating = false)
        {
            // LockUpdate brackets the changes only after creation. The initial call from
            // CreateControls runs without it.
            if (!isCreating)
            {
                LockUpdate(true);
            }
            for (int index = 0; index < _contents.Count; index++)
            {
                _contents[index].Visible = index == SelectedTabIndex;
                // A content is attached as a child only on its first visible pass. Later switches
                // just toggle Visible on the already attached controls.
                if (_contents[index].Visible && _contents[index].Parent == null)
                {
                    this.AddChild(_contents[index]);
                }
            }
            if (!isCreating)
            {
                LockUpdate(false);
            }
        }
        
        /// <summary>
        /// The key ends with the competition type's integer value, so each type keeps its own flag.
        /// For a type with value 3, the key is "CompetitionPersonalDataFirstView:3".
        /// </summary>
        private string FirstViewKey { get { return "CompetitionPersonalDataFirstView:" + (int)AchievementsDataProvider.Main.Competition.CompetitionsType; } }
    }
}
