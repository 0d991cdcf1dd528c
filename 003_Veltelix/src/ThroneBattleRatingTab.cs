/*
 * Shows the throne battle rating as a list that the server delivers page by page. With no emperor
 * yet, the tab shows only a waiting message. Otherwise it adds two descriptions to a scroll and
 * requests the first 20 members. Each reply arrives through the EventRating event, which is
 * subscribed just before each request and removed in the handler, so each subscription serves one
 * page. The handler appends member rows and, while fewer than the total have loaded, adds a
 * load-more control that requests the next page.
 */
using System.Collections.Generic;

public class ThroneBattleRatingTab : DynamicControl {

    private Scroll _scroll;

    private CompetitionLoadMoreControl _loadMore;

    /// <summary>
    /// Count of members loaded so far, which is also the offset sent with the next request.
    /// </summary>
    private int _from;

    private int _membersPerPage;

    /// <summary>
    /// Full member count reported by the server with the latest page.
    /// </summary>
    private int _total;

    public ThroneBattleRatingTab() : base("EmptyControlWithBackground") {
    }

    protected override void CreateControls() {
        base.CreateControls();
        IsFlexibleHeight = (IsFlexibleWidth = true);
        if (DataHelper.Emperor == null) {
            MessageBlock b = this.AddChild<MessageBlock>(new MessageBlock(Language.EmperorKingdom.ExpectSoonResultsCompetitionWillAppearHere, null), -1);
            b.IsFlexibleHeight = true;
            return;
        }
        AddTopSpacing();
        _scroll = this.AddChild<Scroll>();
        AddBottomSpacing();
        _scroll.AddChild<ThroneBattleRatingImportantDescriptionControl>();
        AddScrollSpacing();
        _scroll.AddChild<ThroneBattleRatingDescriptionControl>();
        AddScrollSpacing();
        CompetitionData c = this.Data.Get<CompetitionData>("competitionData");
        CompetitionData d = this.Data.Get<CompetitionData>("competitionDataDetails");
        // Without both data entries the tab stops after the descriptions and never requests a
        // page.
        if (c == null || d == null) {
            return;
        }
        _loadMore = _scroll.AddChild<CompetitionLoadMoreControl>();
        _loadMore.LoadingText = Language.Mail_Dialog.LoadingMessages;
        // This first load-more control only shows the loading text; it has no Clicked handler and
        // the first reply replaces it.
        _loadMore.IsWaiting = true;
        _from = 0;
        _membersPerPage = 20;
        CoreBase.Server.Competitions.EventRating += EventRatingHandler;
        CoreBase.Server.Competitions.GetThroneBattleRatingInfo(c.TimerId, _from, _membersPerPage, new Point(256, 512, 0));
    }

    protected virtual void AddScrollSpacing() {
        _scroll.AddChild<VBorderSpacingControl>(new VBorderSpacingControl(4));
    }

    protected virtual void AddTopSpacing() {
        this.AddChild<VBorderSpacingControl>(new VBorderSpacingControl(14));
    }

    protected virtual void AddBottomSpacing() {
        this.AddChild<VBorderSpacingControl>(new VBorderSpacingControl(14));
    }

    private void EventRatingHandler(CompetitionData competitionData) {
        CoreBase.Server.Competitions.EventRating -= EventRatingHandler;
        // Removes the current load-more control so it always sits below the newest rows. Example:
        // with a total of 45 and pages of 20, _from goes 20, 40, 45, and the control is added
        // again after the first two pages but not after the third.
        if (_loadMore != null) {
            _loadMore.Clicked -= LoadMoreHandler;
            _loadMore.Clean();
            _loadMore = null;
        }
        _total = (int) competitionData.Total;
        _from += competitionData.Members.Count;
        List<UserCompetitionMemberData>.Enumerator enumerator = competitionData.Members.GetEnumerator();
        try {
            while (enumerator.MoveNext()) {
                UserCompetitionMemberData a = enumerator.Current;
                _scroll.AddChild(new ThroneBattleRatingMemberControl(a));
            }
        }
        finally {
            enumerator.Dispose();
        }
        if (_from < _total) {
            _loadMore = _scroll.AddChild<CompetitionLoadMoreControl>();
            _loadMore.Clicked += LoadMoreHandler;
            _loadMore.IsWaiting = false;
        }
        // Called once after all rows of the page are added, so the layout reflects the new
        // content.
        Update();
    }

    private void LoadMoreHandler() {
        if (_loadMore != null) {
            // Shows the waiting state until EventRatingHandler replaces this control.
            _loadMore.IsWaiting = true;
        }
        CompetitionData a = this.Data.Get<CompetitionData>("competitionData");
        CoreBase.Server.Competitions.EventRating += EventRatingHandler;
        CoreBase.Server.Competitions.GetThroneBattleRatingInfo(a.TimerId, _from, _membersPerPage, new Point(256, 512, 0));
    }
}
