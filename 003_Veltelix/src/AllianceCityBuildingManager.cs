using System.Collections.Generic;
using Braredex.Vikings.Server.API.Dictionary;
using Data;
using DictionaryInfo;

/// <summary>
/// Keeps the buildings of the alliance city and the one under construction, and the building
/// mode in which the alliance city shows the plots for one building, as AllianceCityBuildingPlugin
/// brings the buildings, each carrying what happened to it.
/// </summary>
public class AllianceCityBuildingManager : BaseManager
{
	public AllianceCityBuildingManager()
	{
		CoreBase.Server.AllianceCityBuilding.BuildingsChanged += BuildingsHandler;
		CoreBase.Game.GameStopped += StopBuildingMode;
	}

	/// <summary>
	/// Gets the changed buildings when the construction queue changed.
	/// </summary>
	public event ParameterHandler<List<AllianceCityBuildingData>> ConstructionsChanged;

	public event Parameter2Handler<AllianceCityBuildingData, UpdateTypes> BuildingChanged;

	public event EmptyHandler BuildingModeChanged;

	public Building Building { get; private set; }

	public bool IsBuildingMode { get; private set; }

	public void StartBuildingMode(int buildingId)
	{
		AllianceCityBuilding building;
		if (!Game.Dictionary.AllianceCityBuildings.TryGetValue(buildingId, out building))
			return;
		Building = building;
		IsBuildingMode = true;
		OnBuildingModeChanged();
	}

	public void StopBuildingMode()
	{
		if (!IsBuildingMode)
			return;
		Building = null;
		IsBuildingMode = false;
		OnBuildingModeChanged();
	}

	/// <summary>
	/// The alliance buildings that may stand on that plot of the alliance city.
	/// </summary>
	public List<Building> GetAvailableBuildings(int placementId)
	{
		var list = new List<Building>();
		BuildingPlacement placement;
		if (!Game.Dictionary.AllianceCityBuildingPlacements.TryGetValue(placementId, out placement))
			return list;
		foreach (var pair in Game.Dictionary.AllianceCityBuildings)
		{
			if (placement.CanBuild(pair.Value))
				list.Add(pair.Value);
		}
		return list;
	}

	/// <summary>
	/// The alliance city builds one building at a time. While one is under construction its
	/// speed-up opens and false is returned.
	/// </summary>
	public bool CheckConstructionsQueue()
	{
		foreach (var pair in User.AllianceCity.ConstructionsQueue)
		{
			PanelManager.ShowAllianceCityBuildingSpeedup(pair.Key);
			return false;
		}
		return true;
	}

	void OnBuildingModeChanged()
	{
		if (AllianceCityView.Instance != null)
			AllianceCityView.Instance.CreateGrid();
		if (BuildingModeChanged != null)
			BuildingModeChanged();
	}

	/// <summary>
	/// A construction that starts (or is rebuilt) waits in the queue until it completes or is
	/// cancelled; a completed or changed building stands among the city's buildings.
	/// </summary>
	void BuildingsHandler(List<AllianceCityBuildingData> list)
	{
		var city = User.AllianceCity;
		bool queueChanged = false;
		foreach (var building in list)
		{
			string queueKey = building.QueueKey;
			switch (building.UpdateType)
			{
				case AllianceCityUpdateType.Add:
				case AllianceCityUpdateType.Start:
				case AllianceCityUpdateType.Reconstruct:
					if (!string.IsNullOrEmpty(queueKey))
					{
						city.ConstructionsQueue[queueKey] = building;
						AddTimer(building);
						queueChanged = true;
						StopBuildingMode();
					}
					else
						SetBuilding(building, UpdateTypes.Add);
					break;
				case AllianceCityUpdateType.Update:
					if (!string.IsNullOrEmpty(queueKey) && city.ConstructionsQueue.ContainsKey(queueKey))
					{
						city.ConstructionsQueue[queueKey].Update(building);
						queueChanged = true;
					}
					else
						SetBuilding(building, UpdateTypes.Update);
					break;
				case AllianceCityUpdateType.Cancel:
				case AllianceCityUpdateType.Complete:
					if (!string.IsNullOrEmpty(queueKey) && city.ConstructionsQueue.ContainsKey(queueKey))
					{
						RemoveTimer(city.ConstructionsQueue[queueKey]);
						city.ConstructionsQueue.Remove(queueKey);
						queueChanged = true;
					}
					if (building.UpdateType == AllianceCityUpdateType.Complete)
						SetBuilding(building, UpdateTypes.Update);
					break;
				case AllianceCityUpdateType.Delete:
					city.Buildings.Remove(building.Key);
					if (BuildingChanged != null)
						BuildingChanged(building, UpdateTypes.Remove);
					break;
			}
		}

		if (queueChanged && ConstructionsChanged != null)
			ConstructionsChanged(list);
	}

	/// <summary>
	/// A changed building takes the change in place, as the city's buildings do, so what holds it (an open panel) follows its level.
	/// </summary>
	void SetBuilding(AllianceCityBuildingData building, UpdateTypes type)
	{
		var buildings = User.AllianceCity.Buildings;
		if (type == UpdateTypes.Update && buildings.ContainsKey(building.Key))
			buildings[building.Key].Update(building);
		else
			buildings[building.Key] = building;
		if (BuildingChanged != null)
			BuildingChanged(buildings[building.Key], type);
	}
}
