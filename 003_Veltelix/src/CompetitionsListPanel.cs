/*
 * Lists the user's competitions in one scroll inside a background, grouped as special and invasion
 * rows followed by active, upcoming and ended sections, or shows a no-quests message when there
 * are none. UpdateEvents rebuilds the whole view each time, and AddEventsList fills the scroll and
 * records each shown row in _events by timer id. CreateControls subscribes to the competitions
 * manager's added, deleted, points and status events, and Clean removes them. Added and status
 * changes always rebuild, but deletes rebuild only when the deleted competition is on screen.
 * Scroll visibility changes enable or disable competition rows.
 */
using System;
using System.Collections.Generic;
using Assets.Core.Scripts.NGUIScripts.Dynamic.Panels.CompetitionsPanel.Controls;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

public class CompetitionsListPanel : CaptionPanel, ICompetitionsPanel
{
    private BackgroundControl _background;
    protected Scroll _scroll;

    private DynamicControl _messageBlock;

    /// <summary>
    /// Rows on screen keyed by competition timer id; EventDeleteHandler checks it to decide whether
    /// a rebuild is needed.
    /// </summary>
    private Dictionary<int, DynamicControl> _events;

    public CompetitionsListPanel()
	{
	}

    public override void Clean()
    {
        base.Clean();
        CoreBase.Game.CompetitionsManager.Added -= EventsAddedHandler;
        CoreBase.Game.CompetitionsManager.Deleted -= EventDeleteHandler;
        CoreBase.Game.CompetitionsManager.UpdatePoints -= EventUpdatePointsHandler;
        CoreBase.Game.CompetitionsManager.UpdateStatus -= EventUpdateStatusHandler;
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        IsFlexibleHeight = IsFlexibleWidth = true;
        DontCleanPanel = true;
        PanelCaption = Language.DailyCompetitions_Dialog.Win_Name;
        TopBorder();

        _background = AddChild<BackgroundControl>();
        TopBackgroundSpacing();
        UpdateEvents();
        // Subscribed after the first build, so the initial list comes straight from the user's
        // current competitions.
        CoreBase.Game.CompetitionsManager.Added += EventsAddedHandler;
        CoreBase.Game.CompetitionsManager.Deleted += EventDeleteHandler;
        CoreBase.Game.CompetitionsManager.UpdatePoints += EventUpdatePointsHandler;
        CoreBase.Game.CompetitionsManager.UpdateStatus += EventUpdateStatusHandler;
    }

    protected virtual void TopBorder()
    {

    }
    /// <summary>
    /// Virtual spacing hooks let subclasses change the gaps; the base versions add spacers of the
    /// heights passed here.
    /// </summary>
    protected virtual void TopBackgroundSpacing()
    {
        _background.AddChild(new VBorderSpacingControl(26));
    }
    protected virtual void TopBorderSpacing()
    {
        _background.AddChild(new VBorderSpacingControl(16));
    }
    protected virtual void BottomBorderSpacing()
    {
        _background.AddChild(new VBorderSpacingControl(16));
    }
    protected virtual void ScrollSpacing()
    {
        _scroll.AddChild(new VBorderSpacingControl(6));
    }
    protected virtual void TopScrollBorder()
    {

    }

    /// <summary>
    /// Called after each special and invasion row with its zero-based index and the combined count
    /// of both groups; with two special and one invasion competition it gets (0,3), (1,3) and
    /// (2,3).
    /// </summary>
    protected virtual void TopItemsBorder(int index, int total)
    {

    }

    /// <summary>
    /// Rebuilds the background from scratch: a top spacer, then either a new scroll with the list
    /// or the message block, then a bottom spacer, and finally a layout update.
    /// </summary>
    private void UpdateEvents()
    {
        if (_background != null)
        {
            _background.CleanChilds();
            TopBorderSpacing();
        }

        // Competitions still in Created status don't count; if every competition is Created, or
        // there are none, the message block is shown instead of a list.
        var count = 0;
        foreach (var competition in CoreBase.Game.User.Competitions)
        {
            if (competition.Value.CompetitionStatus == CompetitionStatus.Created)
            {
                continue;
            }
            ++count;
        }
        if (count > 0)
        {
            if (_scroll != null)
            {
                _scroll.CleanChilds();
            }
            if (_background != null)
            {
                // A new scroll is added on each rebuild, after the background's children were
                // cleared, and its visibility handler is attached to that new scroll.
                _scroll = _background.AddChild<Scroll>();
                _scroll.Sticked = false;
                _scroll.ItemVisibleChanged += ItemVisibleChangedHandler;
                // ItemVisibleChangedHandler, attached above, turns competition rows on and off as
                // their visibility changes.
                _scroll.DisableInvisibleItems = true;
            }
            // Switching from the empty state to a list drops the message and scrolls back to the
            // top.
            if (_messageBlock != null)
            {
                _messageBlock.Clean();
                _messageBlock = null;
                if (_scroll != null)
                {
                    _scroll.ResetPosition(Vector2.zero);
                }
            }
            if (_scroll != null)
            {
                TopScrollBorder();
                ScrollSpacing();
            }
            AddEventsList();
        }
        else
        {
            if (_events != null)
            {
                // Emptying _events makes later deletes of previously listed competitions skip the
                // rebuild.
                _events.Clear();
            }
            if (_messageBlock != null && _background == null)
            {
                // Without a background nothing was cleared, so the message still shows.
                return;
            }
            if (_background != null)
            {
                _messageBlock = _background.AddChild<MessageBlock>(new MessageBlock(Language.DailyCompetitions_Dialog.NoDailyQuests));
            }
            if (_messageBlock != null)
            {
                _messageBlock.IsFlexibleHeight = true;
            }
        }
        if (_scroll != null)
        {
            _scroll.Update();
        }
        if (_background != null)
        {
            BottomBorderSpacing();
        }
        Update();
    }

    /// <summary>
    /// Sorts competitions into five lists by status and type, skipping Removed ones, and adds rows
    /// in this order: special, invasion, then active, upcoming and ended, each of the last three
    /// after a separator.
    /// </summary>
    private void AddEventsList()
    {
        if (_events != null)
        {
            _events.Clear();
        }
        _events = new Dictionary<int, DynamicControl>();

        var getActiveCompetitions = new List<CompetitionData>();
        var getSoonCompetitions = new List<CompetitionData>();
        var getFinishedCompetitions = new List<CompetitionData>();
        var getInvasionCompetitions = new List<CompetitionData>();
        var getSpecialCompetitions = new List<CompetitionData>();
        foreach (var competition in CoreBase.Game.User.Competitions)
        {
            if (competition.Value.CompetitionStatus == CompetitionStatus.Removed)
            {
                continue;
            }
            if (competition.Value.CompetitionStatus == CompetitionStatus.InProgress)
            {
                getActiveCompetitions.Add(competition.Value);
            }
            if (competition.Value.CompetitionStatus == CompetitionStatus.WaitingForStart)
            {
                getSoonCompetitions.Add(competition.Value);
            }
            // Ended means WaitingForActivation; Invasion competitions are kept out of this list,
            // BearInvasion ones are not.
            if (competition.Value.CompetitionStatus == CompetitionStatus.WaitingForActivation && competition.Value.CompetitionsType != CompetitionsType.Invasion)
            {
                getFinishedCompetitions.Add(competition.Value);
            }
            // Only running invasions are listed here; a running invasion also lands in the active
            // list, but IsViewableType keeps it from getting a second row there.
            if (competition.Value.CompetitionsType == CompetitionsType.Invasion || competition.Value.CompetitionsType == CompetitionsType.BearInvasion)
            {
                if (competition.Value.CompetitionStatus == CompetitionStatus.InProgress)
                {
                    getInvasionCompetitions.Add(competition.Value);
                }
            }
            // Seller, timed-store and ship-fight competitions are listed whatever their status,
            // apart from Removed.
            if (competition.Value.CompetitionsType == CompetitionsType.SellerEvent || competition.Value.CompetitionsType == CompetitionsType.TimedStore)
            {
                getSpecialCompetitions.Add(competition.Value);
            }
            if (competition.Value.CompetitionsType == CompetitionsType.ShipFight)
            {
                getSpecialCompetitions.Add(competition.Value);
            }
        }

        // Each list is ordered soonest first: ascending remaining time, or ascending finish time
        // for ended ones.
        getActiveCompetitions.Sort((x, y) => x.RemainingTime.CompareTo(y.RemainingTime));
        getSoonCompetitions.Sort((x, y) => x.RemainingTime.CompareTo(y.RemainingTime));
        getFinishedCompetitions.Sort((x, y) => x.FinishTime.CompareTo(y.FinishTime));
        getSpecialCompetitions.Sort((x, y) => x.RemainingTime.CompareTo(y.RemainingTime));

        getInvasionCompetitions.Sort((x, y) => x.RemainingTime.CompareTo(y.RemainingTime));


        // tempCount is the running row index across the special and invasion groups;
        // colculateCounter is their combined size.
        int tempCount = 0, colculateCounter = getSpecialCompetitions.Count + getInvasionCompetitions.Count;
        foreach (var getSpecialCompetition in getSpecialCompetitions)
        {
            _events[getSpecialCompetition.TimerId] = _scroll.AddChild(IoCSetup.Resolve<SpecialCompetitionListItemContainer>(getSpecialCompetition));
            TopItemsBorder(tempCount++, colculateCounter);
        }
        foreach (var getInvasionCompetition in getInvasionCompetitions)
        {
            _events[getInvasionCompetition.TimerId] = _scroll.AddChild(IoCSetup.Resolve<SpecialCompetitionListItemContainer>(getInvasionCompetition));
            TopItemsBorder(tempCount++, colculateCounter);
        }

        // The separator is added when the list has entries, counted before the IsViewableType
        // filter below.
        if (getActiveCompetitions.Count > 0)
        {
            _scroll.AddChild(IoCSetup.Resolve<CompetitionListSeparator>(Language.DailyCompetitions_Dialog.Active, true));
            if (_scroll != null)
            {
                ScrollSpacing();
            }
        }
        foreach (var activeCompetition in getActiveCompetitions)
        {
            if (IsViewableType(activeCompetition.CompetitionsType))
            {
                var container = IoCSetup.Resolve<CompetitionListItemContainer>(activeCompetition);
                _events[activeCompetition.TimerId] = _scroll.AddChild(container);
            }
        }

        if (getSoonCompetitions.Count > 0)
        {
            _scroll.AddChild(IoCSetup.Resolve<CompetitionListSeparator>(Language.DailyCompetitions_Dialog.Upcoming));
            if (_scroll != null)
            {
                ScrollSpacing();
            }
        }
        foreach (var soonCompetition in getSoonCompetitions)
        {
            if (IsViewableType(soonCompetition.CompetitionsType))
            {
                var container = IoCSetup.Resolve<CompetitionListItemContainer>(soonCompetition);
                _events[soonCompetition.TimerId] = _scroll.AddChild(container);
            }
        }

        if (getFinishedCompetitions.Count > 0)
        {
            _scroll.AddChild(IoCSetup.Resolve<CompetitionListSeparator>(Language.DailyCompetitions_Dialog.Ended));
            if (_scroll != null)
            {
                ScrollSpacing();
            }
        }
        foreach (var finishedCompetition in getFinishedCompetitions)
        {
            if (IsViewableType(finishedCompetition.CompetitionsType))
            {
                var container = IoCSetup.Resolve<CompetitionListItemContainer>(finishedCompetition);
                _events[finishedCompetition.TimerId] = _scroll.AddChild(container);
            }
        }
    }

    /// <summary>
    /// Only these types get rows in the active, upcoming and ended sections. They share none with
    /// the special and invasion types, and the three status lists don't overlap, so each
    /// competition gets at most one row.
    /// </summary>
    private bool IsViewableType(CompetitionsType type)
    {
        return type == CompetitionsType.Alliance || type == CompetitionsType.Default || type == CompetitionsType.PointRating || type == CompetitionsType.TimedSellerEvent || type == CompetitionsType.PersonalRating;
    }

    private void EventsAddedHandler(List<int> keys)
    {
        UpdateEvents();
    }

    /// <summary>
    /// Deletes of competitions that have no row on screen don't trigger a rebuild.
    /// </summary>
    private void EventDeleteHandler(CompetitionData competitionData)
    {
        if (_events == null || !_events.ContainsKey(competitionData.TimerId))
        {
            return;
        }
        UpdateEvents();
    }

    private void EventUpdatePointsHandler(CompetitionData competitionData)
    {

    }

    private void EventUpdateStatusHandler(CompetitionData competitionData)
    {
        UpdateEvents();
    }

    private void ItemVisibleChangedHandler(DynamicControl control, bool isVisible)
    {
        // Separators, spacers and other rows that are not competition items are ignored.
        var competitionListItem = control as ICompetitionItemContainer;
        if (competitionListItem == null)
        {
            return;
        }

        if (isVisible)
        {
            competitionListItem.Enable();
        }
        else
        {
            competitionListItem.Disable();
        }
    }
}
