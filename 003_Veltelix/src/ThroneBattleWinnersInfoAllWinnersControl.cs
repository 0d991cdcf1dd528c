/*
 * Pages through the all-time winners of the throne kingdom, ten per request. Each request starts
 * at the number of winners already loaded, and the server event handler adds one row per inactive
 * winner and shows a load-more control while the server reports more. A ThroneWinnersChanged event
 * clears the rows and the button and starts again from offset zero. The whole control stays hidden
 * until at least one row exists.
 */
using System.Collections.Generic;
using UnityEngine;

public class ThroneBattleWinnersInfoAllWinnersControl : DynamicControl
{
	protected const int WINNERS_PER_PAGE = 10;

	/// <summary>
	/// The loaded count counts every winner returned and serves as the next request's offset; the
	/// visible count counts only rows actually created, so active winners are skipped.
	/// </summary>
	protected int _loadedWinnersCount;
	protected int _visibleWinnersCount;
	
	protected LoadMoreControl _loadMore;

	public ThroneBattleWinnersInfoAllWinnersControl() : base("WorldThrone/WinnersTab/ThroneBattleWinnersInfoAllWinnersControl") { }

	public override Transform ContentTransform
	{
		get
		{
			return Instance.transform.Find("content");
		}
	}

	protected override void CreateControls()
	{
		base.CreateControls();

		CoreBase.Server.ThronePlugin.AllTimeThroneWinners += AllTimeThroneWinnersHandler;
		CoreBase.Game.KingdomManager.ThroneWinnersChanged += ThroneWinnersChangedHandler;
		RequestFirstWinnersPage();
	}

	public override void Clean()
	{
		base.Clean();

		CoreBase.Server.ThronePlugin.AllTimeThroneWinners -= AllTimeThroneWinnersHandler;
		CoreBase.Game.KingdomManager.ThroneWinnersChanged -= ThroneWinnersChangedHandler;
	}

	/// <summary>
	/// Hides the control and resets both counters before asking for the first page.
	/// </summary>
	void RequestFirstWinnersPage()
	{
		Visible = false;
		_loadedWinnersCount = 0;
		_visibleWinnersCount = 0;
		RequestNextWinnersPage();
	}

	void RequestNextWinnersPage()
	{
		CoreBase.Server.ThronePlugin.RequestAllThroneWinners(
			DataHelper.ThroneKingdomPoint, 
			Braredex.Vikings.Server.API.Dictionary.LocationType.LostThroneKing, 
			_loadedWinnersCount, 
			WINNERS_PER_PAGE);
	}

	void ShowLoadMore()
	{
		if (_loadMore != null)
		{
			_loadMore.IsWaiting = false;
			return;
		}
		_loadMore = new LoadMoreControl(Language.Mail_Dialog.ShowFullList, Language.Mail_Dialog.LoadingMessages);
		_loadMore.Clicked += LoadMoreClickedHandler;
		AddChild(_loadMore);
	}

	void HideLoadMore()
	{
		if (_loadMore == null)
		{
			return;
		}
		_loadMore.Clean();
		_loadMore = null;
	}

	void ThroneWinnersChangedHandler()
	{
		CleanChilds();
		HideLoadMore();

		RequestFirstWinnersPage();
	}

	/// <summary>
	/// The button shows its waiting state until the next page arrives and ShowLoadMore clears it.
	/// </summary>
	void LoadMoreClickedHandler()
	{
		_loadMore.IsWaiting = true;
		RequestNextWinnersPage();
	}

	/// <summary>
	/// Null data leaves the counters unchanged and hides the button. Example: with a server total
	/// of 25, pages ending at 10 and 20 keep the button, and the page reaching 25 removes it.
	/// </summary>
	void AllTimeThroneWinnersHandler(Data.AllTimeThroneWinnersData data)
	{
		if (data != null)
		{
			List<Data.ThroneWinnerUserData> winners = data.FindWinners(DataHelper.ThroneKingdomPoint);
			foreach (Data.ThroneWinnerUserData winner in winners)
			{
				if (winner.IsActive)
				{
					continue;
				}

				_visibleWinnersCount++;
				AddChild(new ThroneBattleWinnersInfoAllWinnersItemControl(winner), _loadMore);
			}
			_loadedWinnersCount += winners.Count;
		}

		Visible = _visibleWinnersCount > 0;
		if (data != null && _loadedWinnersCount < data.ServerTotalCount)
		{
			ShowLoadMore();
		}
		else
		{
			HideLoadMore();
		}

		// Asks the parent to lay out again after rows or the button changed.
		Parent.Update();
	}
}
