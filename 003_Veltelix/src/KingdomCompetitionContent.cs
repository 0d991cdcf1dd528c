/*
 * Builds the body of a kingdom competition view: a time control, a zero-points hint and a scroll
 * that fills page by page with rating data. CreateControls lays out the fixed parts, puts a
 * waiting load-more placeholder in the scroll and requests the first page. EventRatingHandler
 * receives each page: the first builds the member or non-member layout, and later ones refresh it.
 * It adds a clickable load-more control while fewer rows than Total are shown, and LoadMoreHandler
 * re-subscribes and requests the next page. Subclasses change spacing and borders through the
 * virtual hooks.
 */
using System.Collections.Generic;
using UnityEngine;
using CompetitionStatus = Braredex.Vikings.Server.API.Dictionary.CompetitionStatus;
using CompetitionsType = Braredex.Vikings.Server.API.Dictionary.CompetitionsType;
using CompetitionLeagueType = Braredex.Vikings.Server.API.Dictionary.CompetitionLeagueType;


// ReSharper disable once CheckNamespace
public class KingdomCompetitionContent : DynamicControl
{
    //constructor
    public KingdomCompetitionContent() : base(null)
    {
    }

    //fields
    private CompetitionData _competitionData;
    /// <summary>
    /// Offset of the next page to request. It starts at 0 and grows by _membersPerPage after each
    /// accepted response.
    /// </summary>
    private int _from;
    /// <summary>
    /// Page size. It starts at 10 and is shrunk when the offset passes Total.
    /// </summary>
    private int _membersPerPage;
    private CompetitionLoadMoreControl _loadMore;
	private KingdomsCompetitionOtherWars _otherPairs;
    private KingdomsCompetitionStagesBlock _tabs;
    protected KingdomsCompetitionZeroValuesHintBlock _zeroValuesHintBlock;

    //overrides
    public override void Clean()
    {
        base.Clean();
        // Unsubscribing here stops a late rating response from rebuilding a control that has
        // already been cleaned.
        CoreBase.Server.Competitions.EventRating -= EventRatingHandler;
    }
    
    /// <summary>
    /// Created by AddScroll. The scroll-spacing hooks and the load-more control need it, so they
    /// must run after AddScroll.
    /// </summary>
    protected Scroll Scroll;
    protected virtual void TopBorder(){}
    protected virtual void AddTopSpacing() { AddChild<VBorderSpacingControl>(new VBorderSpacingControl(16)); }
    protected virtual void AddSmallSpacing() { AddChild<VBorderSpacingControl>(new VBorderSpacingControl(5)); }
    protected virtual void AddBottomSpacing() { AddChild<VBorderSpacingControl>(new VBorderSpacingControl(16)); }
    protected virtual void AddSmallScrollSpacing() { Scroll.AddChild<VBorderSpacingControl>(new VBorderSpacingControl(8)); }
    protected virtual void AddBigScrollSpacing() { Scroll.AddChild<VBorderSpacingControl>(new VBorderSpacingControl(12)); }
    protected virtual void AddTimeControl() { AddChild<CompetitionTimeEllapsedControl>(); }
    protected virtual void AddZeroValueHint()
    {
        _zeroValuesHintBlock = AddChild<KingdomsCompetitionZeroValuesHintBlock>();
        _zeroValuesHintBlock.Visible = false;
    }

    protected virtual void UpdateZeroValueHint()
    {
        // The hint is shown only when the day or the war is over and neither the own pair list nor
        // the other pairs list has any points.
        CompetitionData tmpCompData = CoreBase.Game.User.Competitions[_competitionData.TimerId];
        if (tmpCompData.CompetitionStatus == CompetitionStatus.WaitingForTheNextDay 
            || tmpCompData.CompetitionStatus == CompetitionStatus.WarFinished)
        {
            if (!HasNonZeroPoints(_competitionData.OwnKingdomsPair) && !HasNonZeroPoints(_competitionData.OtherKingdomsPairs))
            {
                _zeroValuesHintBlock.TryShow();
            }
        }
    }
    protected virtual void AddEmptyBackground(){}

    protected bool HasNonZeroPoints(List<CompetitionKingdomsPair> pair)
    {
        // Returns true at the first pair whose two kingdom points sum above zero. For example,
        // pairs (0,0),(3,0) give true at the second, and an empty list gives false.
        for (int i = 0; i < pair.Count; i++)
        {
            if (pair[i].KingdomPoints1 + pair[i].KingdomPoints2 > 0)
            {
                return true;
            }
        }

        return false;
    }
    
    protected virtual void AddScroll()
    {
        Scroll = AddChild<Scroll>();
        Scroll.Sticked = false;
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        IsFlexibleHeight = IsFlexibleWidth = true;

        _competitionData = CoreBase.Game.User.CompetitionOpened;

        // Nothing is built and no request is sent unless an opened competition exists and the
        // user's Competitions also holds its TimerId.
        if (_competitionData == null)
        {
            return;
        }
        CompetitionData userCompetition;
        if (!CoreBase.Game.User.Competitions.TryGetValue(_competitionData.TimerId, out userCompetition))
        {
            return;
        }

        TopBorder();
        AddTopSpacing();

        //members list
        _from = 0;
        _membersPerPage = 10;

        AddTimeControl();
        AddZeroValueHint();
        AddSmallSpacing();

        AddScroll();

        AddBottomSpacing();
        
        // This placeholder only shows the loading state; no click handler is attached, and it is
        // removed when the first accepted page arrives.
        _loadMore = Scroll.AddChild<CompetitionLoadMoreControl>();
        _loadMore.LoadingText = Language.Mail_Dialog.LoadingMessages;
        _loadMore.IsWaiting = true;

        Update();

        // The handler is subscribed before the request so the response cannot be missed.
        CoreBase.Server.Competitions.EventRating += EventRatingHandler;
        CoreBase.Server.Competitions.GetRatingInfo(_competitionData.TimerId, CompetitionLeagueType.None, _from, _membersPerPage, false, false);
    }

    private void EventRatingHandler(CompetitionData competitionData)
    {
        // A response without an own kingdoms pair is ignored, and the subscription stays for a
        // later response.
        if (competitionData.OwnKingdomsPair.Count == 0)
        {
            return;
        }
        // The subscription is one-shot per request, and LoadMoreHandler adds it again for the next
        // page.
        CoreBase.Server.Competitions.EventRating -= EventRatingHandler;
        _competitionData = competitionData;
        if (_loadMore != null)
        {
            // The old load-more control is removed so that a new one, if needed, ends up after the
            // rows just added.
            _loadMore.Clicked -= LoadMoreHandler;
            _loadMore.Clean();
            _loadMore = null;
        }

        _from += _membersPerPage;
        // Example: with Total 25 the offset goes 0→10→20→30; at 30 it exceeds 25, so
        // _membersPerPage becomes 30−25 = 5.
        if (_from > _competitionData.Total)
        {
            _membersPerPage = _from - (int) _competitionData.Total;
        }
        
        UpdateZeroValueHint();

        // The first accepted response builds the scroll contents; later responses only refresh the
        // existing blocks.
        if (_otherPairs == null)
        {
            CompetitionData competition;
            CoreBase.Game.User.Competitions.TryGetValue(_competitionData.TimerId, out competition);

            // A member gets either stage tabs with a stage points block or a plain rating block,
            // followed by statistics. A non-member gets a not-participating notice and, for staged
            // competitions, tabs only.
            if (competition != null && CoreBase.Game.CompetitionsManager.KingdomCompetitionIsMember(competition))
            {
                if (competition.HasStages)
                {
                    _tabs = Scroll.AddChild<KingdomsCompetitionStagesBlock>(IoCSetup.Resolve<KingdomsCompetitionStagesBlock>(competition, _competitionData.OwnKingdomsPairProvider));
                    var pointsBlock = Scroll.AddChild<KingdomsCompetitionStagePointsBlock>(IoCSetup.Resolve<KingdomsCompetitionStagePointsBlock>(competition, _competitionData.OwnKingdomsPairProvider));
                    // Selecting a stage in the tabs forwards the stage to the points block; the
                    // statistics list and the other-wars list are attached to the same event
                    // below.
                    _tabs.UpdateStage += pointsBlock.UpdateStage;
                }
                else
                {
                    Scroll.AddChild<KingdomsCompetitionRatingInfoBlock>(IoCSetup.Resolve<KingdomsCompetitionRatingInfoBlock>());
                }

                AddSmallScrollSpacing();

                var competitionStatisticsList = Scroll.AddChild<KingdomCompetitionStatisticsList>(IoCSetup.Resolve<KingdomCompetitionStatisticsList>());
                if (_tabs != null)
                    _tabs.UpdateStage += competitionStatisticsList.UpdateStage;

                AddBigScrollSpacing();
            }
            else
            {
                Scroll.AddChild<KingdomsCompetitionIsNotParticipateBlock>(IoCSetup.Resolve<KingdomsCompetitionIsNotParticipateBlock>(false));
                AddSmallScrollSpacing();

                if (competition != null && competition.HasStages)
                {
                    _tabs = Scroll.AddChild<KingdomsCompetitionStagesBlock>(
                            IoCSetup.Resolve<KingdomsCompetitionStagesBlock>(competition, _competitionData.OwnKingdomsPairProvider));
                }

                AddEmptyBackground();
                Scroll.AddChild<VBorderSpacingControl>(new VBorderSpacingControl(4));
            }

            // The other-wars list is added in both layouts, after the blocks above.
            _otherPairs = Scroll.AddChild<KingdomsCompetitionOtherWars>(IoCSetup.Resolve<KingdomsCompetitionOtherWars>());
            
            if (_tabs != null)
            {
                _tabs.UpdateStage += _otherPairs.UpdateStageHandler;
                // Called only after every UpdateStage handler has been attached.
                _tabs.UpdateView();
            }
        }
        else
        {
            _otherPairs.UpdateView();
            if (_tabs != null)
            {
                _tabs.UpdateView();
            }
        }

        Scroll.Update();

        // The rows in the other-wars list are compared with Total; a clickable load-more control
        // is added only while fewer rows than Total are shown.
        int count = _otherPairs.ChildCount;
        if (count < _competitionData.Total)
        {
            _loadMore = Scroll.AddChild<CompetitionLoadMoreControl>();
            _loadMore.Clicked += LoadMoreHandler;
            _loadMore.IsWaiting = false;
        }

        Update();
    }

    private void LoadMoreHandler()
    {
        if (_loadMore != null)
        {
            _loadMore.IsWaiting = true;
        }
        CoreBase.Server.Competitions.EventRating += EventRatingHandler;
        // The request size is clamped to what remains. For example, _from 20, page size 10 and
        // Total 25 request 5 rows.
        CoreBase.Server.Competitions.GetRatingInfo(_competitionData.TimerId, CompetitionLeagueType.None, _from, (_from + _membersPerPage <= _competitionData.Total) ? _membersPerPage : (_competitionData.Total-_from), false, false);
    }
}
