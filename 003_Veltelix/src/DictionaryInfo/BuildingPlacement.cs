using SimpleJson;

namespace DictionaryInfo
{
	/// <summary>
	/// A building plot of the city or of the alliance city (entries of "buildingPlacements" and
	/// "allianceBuildingPlacements"). BuildingId 0 means the plot is not tied to one building.
	/// </summary>
	public class BuildingPlacement
	{
		public BuildingPlacement(JSONNode data)
		{
			Id = data["id"].AsInt;
			BuildingId = data["buildingId"].AsInt;
			PlacementType = (PlacementType)data["placementType"].AsInt;
			// A plot without the key is enabled.
			Enabled = !data.ContainsKey("enabled") || data["enabled"].AsBool;
			PlacementTypeString = PlacementType.ToString();
		}

		public int Id { get; private set; }

		public int BuildingId { get; private set; }

		public PlacementType PlacementType { get; private set; }

		public bool Enabled { get; private set; }

		/// <summary>
		/// The placement type's name, made once for naming the plot views.
		/// </summary>
		public string PlacementTypeString { get; private set; }

		/// <summary>
		/// True when the plot is enabled, is not tied to another building, and the building takes
		/// any plot or plots of this type; the same rules CityManager applies to its plots. With no
		/// building (the city outside building mode) every enabled plot can be built on.
		/// </summary>
		public bool CanBuild(Building building)
		{
			if (!Enabled || building == null) {
				return Enabled;
			}

			if (BuildingId != 0 && building.Id != BuildingId) {
				return false;
			}

			return building.PlacementType == PlacementType.Undefined || building.PlacementType == PlacementType;
		}
	}
}
