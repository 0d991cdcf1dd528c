using System.Collections.Generic;
using Data;
using DictionaryInfo;

/// <summary>
/// Keeps the buildings of the player's cities, their construction and demolition queues, and the
/// building mode in which the city shows the free plots for one building.
/// </summary>
public class BuildingManager : BaseManager
{
	public BuildingManager()
	{
		CoreBase.Server.Building.Changed += ChangedHandler;
		CoreBase.Server.Building.QueueChanged += QueueChangedHandler;
		CoreBase.Server.Building.DestroyChanged += DestroyChangedHandler;
		CoreBase.Game.GameStopped += StopBuildingMode;
	}

	public event Parameter3Handler<UpdateTypes, int, List<string>> Changed;

	public event Parameter3Handler<UpdateTypes, int, List<string>> QueueChanged;

	public event Parameter3Handler<UpdateTypes, int, List<string>> DestroyChanged;

	public event ParameterHandler<bool> BuildingModeChanged;

	/// <summary>
	/// The building whose free plots are shown while building mode is on.
	/// </summary>
	public Building Building { get; private set; }

	public bool IsBuildingMode { get; private set; }

	public bool IsBuildingAdvisorMode { get; private set; }

	public bool ShowCellsAnimationMode
	{
		get { return IsBuildingMode || IsBuildingAdvisorMode; }
	}

	/// <summary>
	/// Shows the free plots of the current city where the building can stand. With no such plot
	/// building mode stays off and noSlotsHandler gets the advisor flag.
	/// </summary>
	public void StartBuildingMode(int buildingId, bool advisorMode, ParameterHandler<bool> noSlotsHandler)
	{
		Building building;
		if (!Game.Dictionary.Buildings.TryGetValue(buildingId, out building))
			return;

		if (!HasFreePlacement(User.CurrentCity, building))
		{
			if (noSlotsHandler != null)
				noSlotsHandler(advisorMode);
			return;
		}

		Building = building;
		IsBuildingMode = !advisorMode;
		IsBuildingAdvisorMode = advisorMode;
		OnBuildingModeChanged();
	}

	public void StopBuildingMode()
	{
		if (!IsBuildingMode && !IsBuildingAdvisorMode)
			return;
		Building = null;
		IsBuildingMode = false;
		IsBuildingAdvisorMode = false;
		OnBuildingModeChanged();
	}

	/// <summary>
	/// Tells the player that the city has no free plot for the building.
	/// </summary>
	public void NoSlotsInCityForBuildingHandler(bool advisorMode)
	{
		PanelManager.OpenAlertDialog(Language.Message.Attention, Language.Storage_Dialog.NotEnoughPlace,
			PanelManager.Back, Language.Common.Close);
	}

	/// <summary>
	/// A city builds or demolishes as many buildings at once as it has builders: one (or its Builders), and a
	/// second while the parallel building boost of the second builder's item runs. When all are busy the
	/// in-process dialog opens (the running construction's speed-up, or the second builder) and false is returned.
	/// </summary>
	public bool CheckBuildingTask(int cityId)
	{
		var city = GetCity(cityId);
		int builders = (city.Builders > 0 ? city.Builders : 1)
			+ (CoreBase.Game.User.Boosts.ContainsKey(Braredex.Vikings.Server.API.Dictionary.BoostType.ParallelBuilding) ? 1 : 0);
		if (city.BuildingsQueue.Count + city.DestroyQueue.Count < builders)
			return true;

		PanelManager.OpenBuildingIsInProcessDialog();
		return false;
	}

	static bool HasFreePlacement(CityData city, Building building)
	{
		if (city.Skin == null || !city.Skin.LevelPlacements.ContainsKey(city.Castle.Level))
			return true;

		var taken = new HashSet<int>();
		foreach (var pair in city.Buildings)
			taken.Add(pair.Value.PlacementId);
		foreach (var pair in city.BuildingsQueue)
			taken.Add(pair.Value.PlacementId);

		foreach (int placementId in city.Skin.LevelPlacements[city.Castle.Level])
		{
			BuildingPlacement placement;
			if (taken.Contains(placementId) || !Game.Dictionary.BuildingsPlacement.TryGetValue(placementId, out placement))
				continue;
			if (placement.CanBuild(building))
				return true;
		}
		return false;
	}

	void OnBuildingModeChanged()
	{
		if (CityView_v2.Instance != null)
			CityView_v2.Instance.CreateGrid();
		if (BuildingModeChanged != null)
			BuildingModeChanged(IsBuildingMode);
	}

	void ChangedHandler(UpdateTypes type, BuildingEventData data)
	{
		var city = GetCity(data.CityId);
		var list = new List<string>();
		if (type == UpdateTypes.Refresh)
			city.Buildings.Clear();

		foreach (var item in data.List)
		{
			switch (type)
			{
				case UpdateTypes.Add:
				case UpdateTypes.Refresh:
					city.Buildings[item.Key] = item;
					break;
				case UpdateTypes.Update:
					if (city.Buildings.ContainsKey(item.Key))
						city.Buildings[item.Key].Update(item);
					else
						city.Buildings[item.Key] = item;
					break;
				case UpdateTypes.Remove:
					city.Buildings.Remove(item.Key);
					break;
			}
			list.Add(item.Key);
		}

		if (Changed != null)
			Changed(type, city.Id, list);
	}

	void QueueChangedHandler(UpdateTypes type, BuildingEventData data)
	{
		var city = GetCity(data.CityId);
		var list = UpdateQueue(type, data, city.BuildingsQueue, false);

		// A building placed in building mode ends that mode.
		if (type == UpdateTypes.Add && data.CityId == User.CurrentCityId)
			StopBuildingMode();

		if (QueueChanged != null)
			QueueChanged(type, city.Id, list);
	}

	void DestroyChangedHandler(UpdateTypes type, BuildingEventData data)
	{
		var city = GetCity(data.CityId);
		var list = UpdateQueue(type, data, city.DestroyQueue, true);

		if (DestroyChanged != null)
			DestroyChanged(type, city.Id, list);
	}

	/// <summary>
	/// A demolition is known by its demolition key, as the progress list and the speed-up look it up.
	/// </summary>
	List<string> UpdateQueue(UpdateTypes type, BuildingEventData data, Dictionary<string, BuildingData> queue, bool destroy)
	{
		var list = new List<string>();
		foreach (var item in data.List)
		{
			string key = destroy ? item.DestroyKey : item.TimerKey;
			switch (type)
			{
				case UpdateTypes.Add:
				case UpdateTypes.Refresh:
					queue[key] = item;
					AddTimer(item);
					break;
				case UpdateTypes.Update:
					if (queue.ContainsKey(key))
						queue[key].Update(item);
					break;
				case UpdateTypes.Remove:
					if (queue.ContainsKey(key))
					{
						RemoveTimer(queue[key]);
						queue.Remove(key);
					}
					break;
			}
			list.Add(key);
		}
		return list;
	}
}
