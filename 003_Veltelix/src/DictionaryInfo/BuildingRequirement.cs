/*
 * Requirement on a city building: after the base reads the type, the city type, building id,
 * building type and required level are read from the node.
 */
using Braredex.Vikings.Server.API.Dictionary;

namespace DictionaryInfo
{
	public class BuildingRequirement : RequirementBase
	{
		public BuildingRequirement(SimpleJson.JSONNode data) : base(data)
		{
			CityType = (CityType)data["cityType"].AsInt;
			BuildingId = data["buildingId"].AsInt;
			BuildingType = (BuildingType)data["buildingType"].AsInt;
			Level = data["level"].AsInt;
		}

		public CityType CityType { get; private set; }

		public int BuildingId { get; private set; }

		public BuildingType BuildingType { get; private set; }

		public int Level { get; private set; }
	}
}
