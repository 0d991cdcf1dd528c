/*
 * Shows a paged rating table for one league of the competition the user has open, with a league
 * picker and a load-more button at the bottom of a scroll. CreateControls builds the layout,
 * subscribes to the server's rating event and asks for the first page. Each reply reaches
 * EventRatingHandler, which unsubscribes, appends that page's members and adds a fresh load-more
 * control while rows remain. LoadMoreHandler and LeagueSelectedHandler subscribe again before each
 * new request, and _from and _membersPerPage carry the paging position between those calls.
 */
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using System;
using System.Collections.Generic;
using UnityEngine;

public class CompetitionLeagueInfoContent : DynamicControl
{
  private CompetitionLeagueType _leagueType;
  private CompetitionData _competitionData;
  /// <summary>
  /// Offset of the next page to request; it is advanced by _membersPerPage after each accepted
  /// reply.
  /// </summary>
  private int _from;
  private int _membersPerPage;
  private Scroll _scroll;
  private CompetitionLoadMoreControl _loadMore;

  public CompetitionLeagueInfoContent(CompetitionLeagueType leagueType)
    : base(null)
  {
    this._leagueType = leagueType;
  }

  public override void Clean()
  {
    base.Clean();
    // Detaches from the shared server event so replies that arrive after cleanup no longer touch
    // this control's scroll.
    CoreBase.Server.Competitions.EventRating -= new ParameterHandler<CompetitionData>(this.EventRatingHandler);
  }

  protected virtual void AddBorderSpacing()
  {
    this.AddChild<VBorderSpacingControl>(new VBorderSpacingControl(16), -1);
  }

  protected virtual void AddSmallSpacing()
  {
    this.AddChild<VBorderSpacingControl>(new VBorderSpacingControl(7), -1);
  }

  protected override void CreateControls()
  {
    base.CreateControls();
    this.IsFlexibleHeight = this.IsFlexibleWidth = true;
    // Returns before building anything if no competition is open or the user's competitions have
    // no entry for its TimerId.
    this._competitionData = CoreBase.Game.User.CompetitionOpened;
    if (this._competitionData == null)
      return;
    if (CoreBase.Game.User.Competitions[this._competitionData.TimerId] == null)
      return;
    this.AddBorderSpacing();
    this._from = 0;
    this._membersPerPage = 10;
    // An undefined league falls back to clt_neophyte, so the picker and the first request always
    // name a real league.
    if (this._leagueType == CompetitionLeagueType.clt_undefined)
      this._leagueType = CompetitionLeagueType.clt_neophyte;
    this.AddChild<CompetitionTimeEllapsedControl>();
    this.AddSmallSpacing();
    CompetitionLeaguesListControl child = this.AddChild<CompetitionLeaguesListControl>(IoCSetup.Resolve<CompetitionLeaguesListControl>(this._leagueType), -1);
    child.LeagueSelected += new ParameterHandler<CompetitionLeagueType>(this.LeagueSelectedHandler);
    this.AddSmallSpacing();
    this._scroll = this.AddChild<Scroll>();
    this._scroll.Sticked = false;
    this._scroll.DisableInvisibleItems = true;
    this._scroll.ItemVisibleChanged += new Parameter2Handler<DynamicControl, bool>(this.ItemVisibleChangedHandler);
    this.AddBorderSpacing();
    // The load-more control sits inside the scroll in its waiting state as a loading placeholder
    // until the first page arrives; its Clicked handler is attached only later.
    this._loadMore = this._scroll.AddChild<CompetitionLoadMoreControl>();
    this._loadMore.LoadingText = Language.Mail_Dialog.LoadingMessages;
    this._loadMore.IsWaiting = true;
    this.Update();
    // The handler is attached just before the request so it is in place when the reply arrives,
    // and it removes itself once it accepts a reply.
    CoreBase.Server.Competitions.EventRating += new ParameterHandler<CompetitionData>(this.EventRatingHandler);
    CoreBase.Server.Competitions.GetRatingInfo(this._competitionData.TimerId, this._leagueType, this._from, this._membersPerPage, true, this.IsKb);
  }

  private void AddMembers()
  {
    // The competition type comes from the user's stored entry, not from the reply, and the rows
    // come from _competitionData. A type outside these cases adds nothing.
    CompetitionData competitionData = CoreBase.Game.User.Competitions[this._competitionData.TimerId];
    if (competitionData == null)
      return;
    switch (competitionData.CompetitionsType)
    {
      case CompetitionsType.ct_solo:
        this.AddSoloCompetitionMembers(competitionData.CompetitionsType);
        break;
      case CompetitionsType.ct_alliance:
      case CompetitionsType.ct_kingdom:
      case CompetitionsType.ct_alliance_battle:
      case CompetitionsType.ct_kingdom_battle:
        this.AddAllianceCompetitionMembers(competitionData.CompetitionsType);
        break;
    }
  }

  private void AddSoloCompetitionMembers(CompetitionsType type)
  {
    // Each page is sorted by Place before it is appended, so rows within a page appear in rank
    // order.
    this._competitionData.Members.Sort((x, y) => x.Place.CompareTo(y.Place));
    List<UserCompetitionMemberData> members = this._competitionData.Members;
    for (int index = 0; index < members.Count; ++index)
    {
      CompetitionRatingItemsList compRatingListItem = IoCSetup.Resolve<CompetitionRatingItemsList>(members[index], this._competitionData, type);
      this._scroll.AddChild<CompetitionRatingItemsList>(compRatingListItem, -1);
    }
  }

  private void AddAllianceCompetitionMembers(CompetitionsType type)
  {
    this._competitionData.Alliances.Sort((x, y) => x.Place.CompareTo(y.Place));
    List<AllianceCompetitionMemberData> alliances = this._competitionData.Alliances;
    for (int index = 0; index < alliances.Count; ++index)
    {
      CompetitionRatingItemsList compRatingListItem = IoCSetup.Resolve<CompetitionRatingItemsList>(alliances[index], this._competitionData, type);
      this._scroll.AddChild<CompetitionRatingItemsList>(compRatingListItem, -1);
    }
  }

  private void EventRatingHandler(CompetitionData competitionData)
  {
    CompetitionData competitionData1;
    // Replies are ignored if their TimerId is not among the user's competitions, or if a kingdom
    // or alliance-battle competition's reply carries own-pair entries. The handler stays
    // subscribed for a later reply.
    if (!CoreBase.Game.User.Competitions.TryGetValue(competitionData.TimerId, out competitionData1) || competitionData1.IsKingdom && competitionData.OwnKingdomsPair.Count > 0 || competitionData1.IsAllianceBattle && competitionData.OwnAlliancesPair.Count > 0)
      return;
    CoreBase.Server.Competitions.EventRating -= new ParameterHandler<CompetitionData>(this.EventRatingHandler);
    this._competitionData = competitionData;
    if (this._loadMore != null)
    {
      // The old load-more control is removed first, so the new rows are appended after the
      // existing ones and a new button can go last.
      this._loadMore.Clicked -= new EmptyHandler(this.LoadMoreHandler);
      this._loadMore.Clean();
      this._loadMore = null;
    }
    this._from += this._membersPerPage;
    if (this._from > this._competitionData.Total)
      this._membersPerPage = this._from - (int) this._competitionData.Total;
    this.AddMembers();
    this._scroll.Update();
    // ChildCount counts the member rows once the button is gone. For example, 20 rows shown out of
    // a Total of 25 means another load-more control is added and made clickable.
    if (this._scroll.ChildCount < this._competitionData.Total)
    {
      this._loadMore = this._scroll.AddChild<CompetitionLoadMoreControl>();
      this._loadMore.Clicked += new EmptyHandler(this.LoadMoreHandler);
      this._loadMore.IsWaiting = false;
    }
    // Layout refresh is deferred one frame so the newly added children are in place before Update
    // runs.
    Helper.Wait1Frame(new Action(this.Update), null, false);
  }

  private void LoadMoreHandler()
  {
    if (this._loadMore != null)
      this._loadMore.IsWaiting = true;
    CoreBase.Server.Competitions.EventRating += new ParameterHandler<CompetitionData>(this.EventRatingHandler);
    // The count is clipped to what remains. With _from 20, _membersPerPage 10 and Total 25, it
    // requests 5 members starting at 20.
    CoreBase.Server.Competitions.GetRatingInfo(this._competitionData.TimerId, this._leagueType, this._from, this._from + this._membersPerPage <= this._competitionData.Total ? this._membersPerPage : this._competitionData.Total - this._from, true, this.IsKb);
  }

  private void LeagueSelectedHandler(CompetitionLeagueType leagueType)
  {
    this._leagueType = leagueType;
    this._scroll.CleanChilds();
    this._scroll.ResetPosition(Vector2.zero);
    if (this._loadMore != null)
    {
      this._loadMore.Clicked -= new EmptyHandler(this.LoadMoreHandler);
      this._loadMore.Clean();
      this._loadMore = null;
    }
    this._from = 0;
    this._membersPerPage = 10;
    this._loadMore = this._scroll.AddChild<CompetitionLoadMoreControl>();
    this._loadMore.LoadingText = Language.Mail_Dialog.LoadingMessages;
    this._loadMore.IsWaiting = true;
    Helper.Wait1Frame(new Action(this.Update), (Action) null, false);
    // Removing the handler before adding it keeps a single subscription, even when a previous
    // request's reply is still pending.
    CoreBase.Server.Competitions.EventRating -= new ParameterHandler<CompetitionData>(this.EventRatingHandler);
    CoreBase.Server.Competitions.EventRating += new ParameterHandler<CompetitionData>(this.EventRatingHandler);
    CoreBase.Server.Competitions.GetRatingInfo(this._competitionData.TimerId, this._leagueType, this._from, this._membersPerPage, true, this.IsKb);
  }

  private void ItemVisibleChangedHandler(DynamicControl control, bool visible)
  {
    // The scroll hides offscreen items, and only RatingListItem rows are told to show or hide
    // their content.
    if (!(control is RatingListItem ratingListItem))
      return;
    ratingListItem.SetContentVisible(visible);
  }

  private bool IsKb
  {
    get
    {
      // True when the competition is the kingdom battle or matches the alliance battle's custom
      // competition id. It is passed to every GetRatingInfo request.
      return this._competitionData.TimerId == CoreBase.Game.CompetitionsManager.KingdomBattleCompetitionId || this._competitionData.TimerId == AllianceBattleHelper.GetCustom(this._competitionData).CompetitionId;
    }
  }
}
