/*
 * Builds the alliance battle rating view and pages the rating in from the server. CreateControls
 * lays out the fixed controls and a waiting load-more entry, then requests the first page. Each
 * EventRating reply replaces the load-more entry and builds the header blocks and the other-wars
 * list once; later replies only refresh that list. A new load-more entry is added while fewer rows
 * than Total are shown. _from and _membersPerPage carry the paging position between replies and
 * LoadMoreHandler. An alliance create or remove clears the scroll and starts again from the first
 * page.
 */
using System.Collections.Generic;
using Data;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using Server;
using UnityEngine;

public class AllianceBattleContent : DynamicControl
{
	private CompetitionData _competitionData;
	/// <summary>
	/// Offset of the next page to request; each accepted reply advances it by _membersPerPage.
	/// </summary>
	private int _from;
	private int _membersPerPage;
	private CompetitionLoadMoreControl _loadMore;
	private AllianceBattleOtherWars _otherPairs;
	protected KingdomsCompetitionZeroValuesHintBlock _zeroValuesHintBlock;

	public AllianceBattleContent()
		: base(null)
	{
	}

	public override void Clean() {
		base.Clean();

		CoreBase.Server.Competitions.EventRating -= EventRatingHandler;
		CoreBase.Game.AllianceManager.AllianceChanged -= AllianceChangeHandler;
	}

    protected virtual void TopBorder() { }

    protected virtual void AddTopSpacing() {
        AddChild(new VBorderSpacingControl(16));
    }

	protected virtual void AddSmallSpacing()
	{
		AddChild(new VBorderSpacingControl(7));
	}

	protected virtual void AddBottomSpacing()
	{
		AddChild(new VBorderSpacingControl(16));
	}

	protected virtual void AddSmallScrollSpacing()
	{
		Scroll.AddChild(new VBorderSpacingControl(8));
	}

	protected virtual void AddBigScrollSpacing()
	{
		Scroll.AddChild(new VBorderSpacingControl(12));
	}

	protected virtual void AddTimeControl()
	{
		AddChild<CompetitionTimeEllapsedControl>();
	}

	protected virtual void AddKingdomsCompetitionIsNotParticipateBlock()
    {
        Scroll.AddChild(IoCSetup.Resolve<KingdomsCompetitionIsNotParticipateBlock>(Language.BattleOfClans.YourKingdomShallEstablishedMoreDaysAndMustPower, true));
    }

	protected virtual void AddZeroValueHint()
	{
		AddSmallSpacing();
		_zeroValuesHintBlock = this.AddChild<KingdomsCompetitionZeroValuesHintBlock>();
		_zeroValuesHintBlock.Visible = false;
	}

	/// <summary>
	/// Shows the hint only when the competition has ended or is pre-finished and no pair in either
	/// list has any points.
	/// </summary>
	protected virtual void UpdateZeroValueHint()
	{
		var comp = CoreBase.Game.User.Competitions[_competitionData.TimerId];
		if (comp.CompetitionStatus == CompetitionStatus.Ended || comp.CompetitionStatus == CompetitionStatus.PreFinished)
		{
			if (!HasNonZeroPoints(_competitionData.OwnAlliancesPair) && !HasNonZeroPoints(_competitionData.OtherAlliancesPairs))
			{
				_zeroValuesHintBlock.TryShow();
			}
		}
	}

	/// <summary>
	/// Returns true at the first pair whose two alliance point values sum above zero; an empty list
	/// gives false.
	/// </summary>
	protected bool HasNonZeroPoints<T>(List<T> pair) where T : CompetitionAlliancesPair
	{
		for (var i = 0; i < pair.Count; i++)
		{
			if (pair[i].AlliancePoints1 + pair[i].AlliancePoints2 > 0)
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

	protected virtual void AddAllianceDescription()
	{
		Scroll.AddChild(IoCSetup.Resolve<CompetitionAllianceDescriptionControl>(CompetitionsType.King));
	}

	protected override void CreateControls()
    {
		base.CreateControls();

		IsFlexibleHeight = IsFlexibleWidth = true;

		// Stops before adding anything if no competition is open or the user's competitions lack
		// its timer id.
		_competitionData = CoreBase.Game.User.CompetitionOpened;
		if (_competitionData == null) return;

		CompetitionData userCompetition;
		if (!CoreBase.Game.User.Competitions.TryGetValue(_competitionData.TimerId, out userCompetition)) return;

	    TopBorder();
	    AddTopSpacing();
	    AddTimeControl();
	    AddZeroValueHint();
		AddScroll();
		AddBottomSpacing();

		// Placeholder shown in the waiting state until the first rating reply replaces it.
		_loadMore = Scroll.AddChild<CompetitionLoadMoreControl>();
		_loadMore.LoadingText = Language.Mail_Dialog.LoadingMessages;
		_loadMore.IsWaiting = true;
		Update();

		CoreBase.Game.AllianceManager.AllianceChanged += AllianceChangeHandler;

		RequestFirstRatingPage();
	}

	protected void RequestFirstRatingPage()
	{
		_from = 0;
		_membersPerPage = 10; 
		// Subscribes for each request; the handler unsubscribes itself once a reply with an own
		// pair arrives.
		CoreBase.Server.Competitions.EventRating += EventRatingHandler;
		CoreBase.Server.Competitions.GetRatingInfo(_competitionData.TimerId, CompetitionLeagueType.Default, _from, _membersPerPage);
	}

	private void AllianceChangeHandler(UpdateTypes type)
	{
		// Only creation or removal of an alliance restarts paging; every other update type is
		// ignored.
		if (UpdateTypes.Create != type && UpdateTypes.Remove != type) return;
		Scroll.CleanChilds();
		_loadMore = null;
		_otherPairs = null;
		RequestFirstRatingPage();
	}

	protected int Total
	{
		get
		{
			// Caps the paged total at 100 rows even when the server reports more.
			return Mathf.Min(100, (int) _competitionData.Total);
		}
	}

	private void EventRatingHandler(CompetitionData competitionData)
	{
		// A reply with no own alliance pair is ignored, and the handler stays subscribed for a
		// later reply.
		if (competitionData.OwnAlliancesPair.Count == 0)
		{
			return;
		}

		CoreBase.Server.Competitions.EventRating -= EventRatingHandler;

		_competitionData = competitionData;
		// Locks layout updates while children are removed and added; they are unlocked at the end
		// of the handler.
		LockUpdate(true);

		if (_loadMore != null)
		{
			_loadMore.Clicked -= LoadMoreHandler;
			_loadMore.Clean();
			_loadMore = null;
		}

		_from += _membersPerPage;

		// Example: with Total 25 and pages of 10, _from goes 10, 20, 30, and at 30 _membersPerPage
		// becomes 30 - 25 = 5.
		if (_from > Total)
		{
			_membersPerPage = _from - Total;
		}

	    UpdateZeroValueHint();

		// The header blocks and the other-wars list are built only on the first reply after a
		// start or restart.
		if (_otherPairs == null)
		{
			if (AllianceBattleHelper.GetCustom(_competitionData).IsAllianceBattleMember())
			{
				Scroll.AddChild(IoCSetup.Resolve<AllianceBattlePointsBlock>(false));
				AddSmallScrollSpacing();
				Scroll.AddChild(IoCSetup.Resolve<AllianceBattleStatisticsList>());
				AddBigScrollSpacing();
			}
			else
			{
				if (CoreBase.Game.User.HasAlliance())
				{
					AddKingdomsCompetitionIsNotParticipateBlock();
				}
				else
				{
					AddAllianceDescription();
				}

				AddSmallScrollSpacing();
			}
			
			_otherPairs = Scroll.AddChild(IoCSetup.Resolve<AllianceBattleOtherWars>());
		}
		else
		{
			_otherPairs.UpdateView();
		}

		// The load-more entry is added again only while the list has fewer children than Total.
		if (_otherPairs.ChildCount < Total)
		{
			_loadMore = Scroll.AddChild<CompetitionLoadMoreControl>();
			_loadMore.Clicked += LoadMoreHandler;
			_loadMore.IsWaiting = false;
		}

        LockUpdate(false);
    }

 

	private void LoadMoreHandler()
	{
        if (_loadMore != null)
        {
            _loadMore.IsWaiting = true;
        }

		CoreBase.Server.Competitions.EventRating += EventRatingHandler;
		// Asks for _membersPerPage rows from _from, or only the rows left up to Total. For
		// example, Total 25, _from 20 and a page of 10 asks for 5.
		CoreBase.Server.Competitions.GetRatingInfo(_competitionData.TimerId, CompetitionLeagueType.Default, _from, _from + _membersPerPage <= Total ? _membersPerPage : Total - _from);
	}

	protected Scroll Scroll;
}
