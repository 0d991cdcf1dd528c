/*
 * Shows one league's rating list for a competition. CreateControls builds a title, a scroll
 * holding a waiting load-more control, then subscribes to EventRating and requests the top 10
 * entries from offset 0. The first rating reply removes the waiting control, adds up to 10 rows,
 * and adds an active load-more control when more than 10 entries arrived. Clicking load-more
 * clears the scroll and refills it with every entry already received, without asking the server
 * again.
 */
using Data;
using EZData;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

public class CompetitionLeagueInfoControl : DynamicControl
{
    private const int TOP_MEMBERS_COUNT = 10;

    private CompetitionData _competitionData;
    private readonly int _timerId;
    private readonly CompetitionLeagueType _leagueType;
    private Scroll _scroll;
    private CompetitionLoadMoreControl _loadMore;

    public CompetitionLeagueInfoControl(CompetitionLeagueType leagueType, int timerId)
        : base("EmptyControlWithBackground")
    {
        _leagueType = leagueType;
        _timerId = timerId;
    }

    public override void Clean()
    {
        base.Clean();
        CoreBase.Server.Competitions.EventRating -= EventRatingHandler;
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        IsFlexibleWidth = IsFlexibleHeight = true;

        // Returns before building anything, subscribing or sending a request when the user has no
        // opened competition.
        if (CoreBase.Game.User.CompetitionOpened == null) return;
        AddChild(new VBorderSpacingControl(16));

        var ctrlTitle = AddChild<CompetitionLeagueTitleControl>();
        ctrlTitle.Text = (string)Language.DailyCompetitions_Dialog.LeagueName[(int)_leagueType];
        // This spacer's height reuses TOP_MEMBERS_COUNT, so changing the list size also changes
        // this gap.
        AddChild(new VBorderSpacingControl(TOP_MEMBERS_COUNT));

        _scroll = AddChild<Scroll>();

        AddChild(new VBorderSpacingControl(16));

        _loadMore = _scroll.AddChild<CompetitionLoadMoreControl>();
        _loadMore.IsWaiting = true;

        Update();
        Parent.Update();

        CoreBase.Server.Competitions.EventRating += EventRatingHandler;
        CoreBase.Server.Competitions.GetRatingInfo(_timerId, _leagueType, 0, TOP_MEMBERS_COUNT, true);
    }

    /// <summary>
    /// Example: with top true and 25 members, rows 1 to 10 are added and the loop returns; with top
    /// false all 25 are added.
    /// </summary>
    private void AddSoloCompetitionMembers(bool top, CompetitionsType type)
    {
        var index = 0;

        foreach (var member in _competitionData.Members)
        {
            var item = new CompetitionRatingItemsList(member, _competitionData, type);
            _scroll.AddChild(item);

            index++;
            if (top && index == TOP_MEMBERS_COUNT) return;
        }
    }

    private void AddAllianceCompetitionMembers(bool top, CompetitionsType type)
    {
        var index = 0;

        foreach (var member in _competitionData.Alliances)
        {
            var item = new CompetitionRatingItemsList(member, _competitionData, type);
            _scroll.AddChild(item);

            index++;
            if (top && index == TOP_MEMBERS_COUNT) return;
        }
    }

    private void EventRatingHandler(CompetitionData competitionData)
    {
        // Detaches first, so only the first rating reply builds the list.
        CoreBase.Server.Competitions.EventRating -= EventRatingHandler;
        _competitionData = competitionData;

        // Removes the waiting placeholder added in CreateControls before the rows go in.
        if (_loadMore != null)
        {
            _loadMore.Clicked -= LoadMoreHandler;
            _loadMore.Clean();
            _loadMore = null;
        }

        AddMembers(true);
        // Load more is offered based on the count of the listed entries: alliances for clan
        // competitions, members otherwise.
        var data = CoreBase.Game.User.Competitions[_competitionData.TimerId];
        // Example: a clan competition reply with 12 alliances gives 12, which exceeds 10 and shows
        // load-more; exactly 10 does not. A competition missing from the user's list falls back to
        // the member count.
        var listedCount = data != null && data.CompetitionsType == CompetitionsType.ClanVersusClan
            ? _competitionData.Alliances.Count
            : _competitionData.Members.Count;
        if (listedCount > TOP_MEMBERS_COUNT)
        {
            _loadMore = _scroll.AddChild<CompetitionLoadMoreControl>();
            _loadMore.Clicked += LoadMoreHandler;
            _loadMore.IsWaiting = false;
        }

        Update();
        Parent.Update();
    }

    /// <summary>
    /// Only InPair and ClanVersusClan add rows; any other type, or a competition not found in the
    /// user's list, leaves the scroll empty.
    /// </summary>
    private void AddMembers(bool top)
    {
        var data = CoreBase.Game.User.Competitions[_competitionData.TimerId];
        if (data == null) return;

        switch (data.CompetitionsType)
        {
            case CompetitionsType.InPair:
                AddSoloCompetitionMembers(top, data.CompetitionsType);
                break;
            case CompetitionsType.ClanVersusClan:
                AddAllianceCompetitionMembers(top, data.CompetitionsType);
                break;
        }
    }

    private void LoadMoreHandler()
    {
        if (_loadMore != null)
        {
            _loadMore.Clicked -= LoadMoreHandler;
            _loadMore.Clean();
            _loadMore = null;
        }

        // Removes the top rows too, so the full list below starts from the first entry and does
        // not repeat the top 10.
        _scroll.CleanChilds();
        AddMembers(false);
        _scroll.Update();
        Update();
        Parent.Update();
    }
}
