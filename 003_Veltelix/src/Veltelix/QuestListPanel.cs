/*
 * Shows completed quests in pages of PageStep, with a load-more control at the bottom, when no
 * quest is active; otherwise the base implementation draws the list. _completedQuestsCount is how
 * many completed quests should be visible. AddCompletedQuests draws the first page. A load-more
 * click raises the count by PageStep, and one frame later LoadMoreQuests appends the next slice
 * while the scroll position is saved and updates are locked. Newly closed quests reported by the
 * quest manager lower the count, but never below PageStep.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Data;
using Veltelix;
using JetBrains.Annotations;
using UnityEngine;
using JSON = System.Collections.Generic.Dictionary<System.String, System.Object>;

namespace Veltelix
{
    [PublicAPI]
    public class QuestListPanel : global::QuestListPanel
    {
        private const int PageStep = 20;

        private LoadMoreControl loadMoreControl;
        private List<DictionaryInfo.QuestBase> _completedQuests;
        /// <summary>
        /// Starts at PageStep, so the first render shows up to 20 completed quests.
        /// </summary>
        private int _completedQuestsCount = PageStep;

        public QuestListPanel() : base()
        {
        }

        protected override void AddCompletedQuests( List<DictionaryInfo.QuestBase> completedQuests )
        {
            // Stored even when the base path is taken, so later loads slice this same list.
            _completedQuests = completedQuests;

            if (CoreBase.Game.User.Quests.IsAnyQuestActive)
            {
                base.AddCompletedQuests( completedQuests );
                return;
            }

            _scroll.AddChild<QuestListCategory>( new QuestListCategory( Language.Quests_Dialog.Done, _helper.completedIconName, true ) );
            _scroll.AddChild<VBorderSpacingControl>(new VBorderSpacingControl(_helper.spaceBetweenItems));

            var count = 0;
            // count ends as the number of quests drawn: with 45 completed quests and a target of
            // 20, 20 are drawn and 20 is passed on.
            for (; count < completedQuests.Count && count < _completedQuestsCount; count++)
            {
                var quest = completedQuests[count];
                var questListItem = IoCSetup.Resolve<QuestListItem>( quest, true, true, _helper.completedIconName );

                AddcompletedQuestToList( questListItem );
                _scroll.AddChild<QuestListItem>( questListItem );
                AddLastSpacing( false );
            }

            AddLoadMoreControl(count);
        }

        /// <summary>
        /// With quests still hidden, the control is created and subscribed once, re-added if it is
        /// no longer created, or just taken out of waiting. Once all quests are shown, it is
        /// cleaned and dropped.
        /// </summary>
        private void AddLoadMoreControl(int showedCount)
        {
            if (showedCount < _completedQuests.Count)
            {
                if (loadMoreControl == null)
                {
                    loadMoreControl =
                        _scroll.AddChild<LoadMoreControl>(new LoadMoreControl(Language.Mail_Dialog.ShowFullList, Language.Mail_Dialog.LoadingMessages));
                    loadMoreControl.Clicked += LoadMoreClickedHandler;

                    AddLastSpacing(false);
                }
                else if (!loadMoreControl.IsCreated)
                {
                    _scroll.AddChild<LoadMoreControl>(loadMoreControl);
                    loadMoreControl.IsWaiting = false;
                    
                    AddLastSpacing(false);
                }
                else
                {
                    loadMoreControl.IsWaiting = false;
                }
            }
            else if (loadMoreControl != null)
            {
                loadMoreControl.Clean();
                loadMoreControl = null;
            }
        }

        protected override void QuestManagerOnChanged(QuestEventData data, QuestChangedType type)
        {
            if (type == QuestChangedType.ClosedAdded)
            {
                // With a count of 40 and 3 new quest ids the count becomes 37; with a count of 20
                // it stays at 20 because of the PageStep floor.
                _completedQuestsCount = Math.Max(_completedQuestsCount - data.QuestIds.Count, PageStep);
            }

            base.QuestManagerOnChanged(data, type);
        }

        private void LoadMoreClickedHandler()
        {
            _completedQuestsCount += PageStep;
            loadMoreControl.IsWaiting = true;
            // Cancels the pending wait registered under that name, then schedules LoadMoreQuests
            // for the next frame under its own key.
            Helper.StopWait("QuestListPanel.QuestManagerOnChanged");
            Helper.Wait1Frame(LoadMoreQuests, "QuestListPanel.LoadMoreQuests");
        }

        private void LoadMoreQuests()
        {
            if (CoreBase.Game.User.Quests.IsAnyQuestActive)
            {
                return;
            }

            _scroll.SavePosition(String.Empty);
            LockUpdate(true);

            if (loadMoreControl != null)
            {
                loadMoreControl.Clean();
                loadMoreControl = null;
                // After the load-more control is cleaned, the scroll's last child is removed as
                // well, by index.
                _scroll.RemoveChild(_scroll.ChildCount - 1);
            }

            // Appends the newest page only. After the first click the count is 40, so indices 20
            // to 39 are drawn; with 45 quests the next click draws 40 to 44.
            for (var i = _completedQuestsCount - PageStep; i < _completedQuests.Count && i < _completedQuestsCount; i++)
            {
                var quest = _completedQuests[i];
                var questListItem = IoCSetup.Resolve<QuestListItem>( quest, true, true, _helper.completedIconName );

                AddcompletedQuestToList( questListItem );
                _scroll.AddChild<QuestListItem>( questListItem );
                AddLastSpacing( false );
            }

            // Passes the target count rather than the number drawn. With 45 quests and a target of
            // 60, the control is removed.
            AddLoadMoreControl(_completedQuestsCount);

            _scroll.RestorePosition(String.Empty);
            LockUpdate(false);
        }
    }
}
