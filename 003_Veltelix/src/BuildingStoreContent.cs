using System.Collections.Generic;
using DictionaryInfo;

/// <summary>
/// The buildings the plot (Data.PlacementId) takes that the city (or the alliance city) may still
/// build, or only Data "building" when the shop was opened for one building.
/// </summary>
public class BuildingStoreContent : DynamicControl
{
	protected Scroll _scroll;

	public BuildingStoreContent()
		: base("EmptyControlWithBackground")
	{
		IsFlexibleWidth = IsFlexibleHeight = true;
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		AddTopBorder();
		_scroll = AddChild(new Scroll());
		foreach (Building building in GetBuildings())
		{
			BuildingsStoreItem item = PoolManager.Instance.GetControl<BuildingsStoreItem>() ?? new BuildingsStoreItem();
			_scroll.AddChild(item);
			item.SetBuilding(building, Data.CityId);
		}
		if (_scroll.ChildCount == 0)
			_scroll.AddChild(new MessageBlock(Language.Buildings_Store_Dialog.RequirementNotComplete));
	}

	protected virtual void AddTopBorder()
	{
	}

	/// <summary>
	/// A building the city holds already is left out, save those of which a city has several
	/// (resource fields).
	/// </summary>
	protected virtual List<Building> GetBuildings()
	{
		var result = new List<Building>();
		Building only = Data.Get<Building>("building");
		if (only != null)
		{
			result.Add(only);
			return result;
		}
		if (Data.IsAllianceCityPanel)
		{
			// A plot of the alliance city takes its alliance buildings, each standing once.
			foreach (Building building in CoreBase.Game.AllianceCityBuildingManager.GetAvailableBuildings(Data.PlacementId))
			{
				if (DataHelper.GetBuildingByType(building.AllianceBuildingType) == null)
					result.Add(building);
			}
			return result;
		}
		BuildingPlacement placement;
		CoreBase.Game.Dictionary.BuildingsPlacement.TryGetValue(Data.PlacementId, out placement);
		foreach (Building building in CoreBase.Game.Dictionary.Buildings.Values)
		{
			if (placement != null && !placement.CanBuild(building))
				continue;
			if (!IsMultiple(building.Type) && DataHelper.GetBuildingByType(building.Type, Data.CityId) != null)
				continue;
			result.Add(building);
		}
		return result;
	}

	private static bool IsMultiple(BuildingType type)
	{
		return type == BuildingType.Wood || type == BuildingType.Stone || type == BuildingType.Metal
			|| type == BuildingType.Food || type == BuildingType.Manor;
	}
}
