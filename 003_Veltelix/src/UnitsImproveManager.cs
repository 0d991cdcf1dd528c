/*
 * Mirrors server unit-improvement levels and the improvement queue into the user's dictionaries
 * and re-raises each batch as Changed or QueueChanged with the affected keys. Separately, once the
 * city loads it looks up the UnitsImprover building view and, when that view has loaded,
 * subscribes to research and building changes so each one re-applies the building's pin effect.
 * Stopping the game detaches the view and those subscriptions, and FindImproveQueueById offers a
 * lookup over the queue.
 */
using System.Collections.Generic;
using Data;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;

public class UnitsImproveManager : BaseManager
{
	private BuildingView _buildingView;

	public event Parameter2Handler<UpdateTypes, List<UnitType>> Changed;

	public event Parameter2Handler<UpdateTypes, List<string>> QueueChanged;

	public UnitsImproveManager()
	{
		CoreBase.Server.UnitsImprove.Changed += ChangedHandler;
		CoreBase.Server.UnitsImprove.QueueChanged += QueueChangedHandler;
		CityView_v2.Instance.CityLoaded += CityLoadedHandler;
		CoreBase.Game.GameStopped += GameStoppedHandler;
	}

	/// <summary>
	/// Called on every city load; when the building view is already loaded the handler runs at
	/// once, otherwise it waits for the view's BuildingLoaded event.
	/// </summary>
	public void UpdatePinn()
	{
		BuildingData buildingByType = DataHelper.GetBuildingByType(DictionaryInfo.BuildingType.UnitsImprover, 0);
		if (buildingByType == null)
		{
			return;
		}
		_buildingView = CityView_v2.Instance.GetBuildingViewByKey(buildingByType.Key);
		if (_buildingView == null)
		{
			return;
		}
		if (_buildingView.IsLoaded)
		{
			BuildingLoadedHandler(_buildingView);
		}
		else
		{
			_buildingView.BuildingLoaded += BuildingLoadedHandler;
		}
	}

	private void UpdatePinnEffect()
	{
		// The view is null when no UnitsImprover building exists, its view was not found, or the
		// game has stopped.
		if (!(_buildingView == null))
		{
			bool value = false;
			_buildingView.EnablePinnEffect(value);
		}
	}

	/// <summary>
	/// Add overwrites, Update inserts when the key is missing and otherwise merges into the stored
	/// entry, and Remove deletes; every key is reported whatever the outcome.
	/// </summary>
	private void ChangedHandler(UpdateTypes type, UnitsImprovesEventData data)
	{
		List<UnitType> list = new List<UnitType>();
		foreach (KeyValuePair<UnitType, UnitsImproveData> improve in data.Improves)
		{
			switch (type)
			{
			case UpdateTypes.Add:
				User.UnitsImprove[improve.Key] = improve.Value;
				break;
			case UpdateTypes.Update:
				if (!User.UnitsImprove.ContainsKey(improve.Key))
				{
					User.UnitsImprove[improve.Key] = improve.Value;
				}
				else
				{
					User.UnitsImprove[improve.Key].Update(improve.Value);
				}
				break;
			case UpdateTypes.Remove:
				User.UnitsImprove.Remove(improve.Key);
				break;
			}
			list.Add(improve.Key);
		}
		if (this.Changed != null)
		{
			this.Changed(type, list);
		}
	}

	private void QueueChangedHandler(UpdateTypes type, UnitImproveQueueEventData data)
	{
		List<string> list = new List<string>();
		foreach (UnitImproveQueueData improve in data.Improves)
		{
			switch (type)
			{
			case UpdateTypes.Add:
				// The timer is registered before the entry is stored; an Update for an unknown
				// queue key is handled the same way, while a known key is merged in place so its
				// registered timer object survives.
				AddTimer(improve);
				User.UnitsImproveQueue[improve.QueueKey] = improve;
				break;
			case UpdateTypes.Update:
				if (!User.UnitsImproveQueue.ContainsKey(improve.QueueKey))
				{
					AddTimer(improve);
					CoreBase.Game.User.UnitsImproveQueue[improve.QueueKey] = improve;
				}
				else
				{
					User.UnitsImproveQueue[improve.QueueKey].Update(improve);
				}
				break;
			case UpdateTypes.Remove:
				// Queue keys that were never added are skipped.
				if (User.UnitsImproveQueue.ContainsKey(improve.QueueKey))
				{
					// The stored instance, not the event copy, is passed to RemoveTimer because
					// that is the object AddTimer received.
					RemoveTimer(User.UnitsImproveQueue[improve.QueueKey]);
					User.UnitsImproveQueue.Remove(improve.QueueKey);
				}
				break;
			}
			list.Add(improve.QueueKey);
		}
		if (this.QueueChanged != null)
		{
			this.QueueChanged(type, list);
		}
	}

	private void CityLoadedHandler()
	{
		UpdatePinn();
	}

	private void BuildingLoadedHandler(BuildingView view)
	{
		// Unsubscribing first keeps the handler from running twice when it was reached both
		// directly from UpdatePinn and through the event.
		_buildingView.BuildingLoaded -= BuildingLoadedHandler;
		UpdatePinnEffect();
		CoreBase.Game.ResearchManager.Changed += ResearchManagerChangedHandler;
		CoreBase.Game.ResearchManager.QueueChanged += ResearchManagerQueueChangedHandler;
		CoreBase.Game.BuildingManager.Changed += BuildingManagerChangedHandler;
	}

	/// <summary>
	/// Unsubscribes from the manager events so a later city load starts from no subscriptions.
	/// </summary>
	private void GameStoppedHandler()
	{
		if (_buildingView != null)
		{
			_buildingView.BuildingLoaded -= BuildingLoadedHandler;
		}
		_buildingView = null;
		CoreBase.Game.ResearchManager.Changed -= ResearchManagerChangedHandler;
		CoreBase.Game.ResearchManager.QueueChanged -= ResearchManagerQueueChangedHandler;
		CoreBase.Game.BuildingManager.Changed -= BuildingManagerChangedHandler;
	}

	private void ResearchManagerChangedHandler(UpdateTypes v1, List<ResearchType> v2)
	{
		UpdatePinnEffect();
	}

	private void ResearchManagerQueueChangedHandler(UpdateTypes v1, List<string> v2)
	{
		UpdatePinnEffect();
	}

	private void BuildingManagerChangedHandler(UpdateTypes v1, int v2, List<string> v3)
	{
		UpdatePinnEffect();
	}

	/// <summary>
	/// Linear scan returning the first queue entry whose ImproveId matches, or null when nothing
	/// matches or there is no user.
	/// </summary>
	public static UnitImproveQueueData FindImproveQueueById(int improveId)
	{
		if (User == null)
		{
			return null;
		}
		foreach (KeyValuePair<string, UnitImproveQueueData> item in User.UnitsImproveQueue)
		{
			if (item.Value.ImproveId == improveId)
			{
				return item.Value;
			}
		}
		return null;
	}
}
