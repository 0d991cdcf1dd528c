/*
 * Alliance-building requirement read from a JSON node: the base constructor reads the requirement
 * type, then this one reads the building id, alliance building type and required level.
 */
using Braredex.Vikings.Server.API.Dictionary;

namespace DictionaryInfo
{
	public class AllianceBuildingRequirement : RequirementBase
	{
		public AllianceBuildingRequirement(SimpleJson.JSONNode data) : base(data)
		{
			BuildingId = data["buildingId"].AsInt;
			BuildingType = (AllianceBuildingType) data["buildingType"].AsInt;
			Level = data["level"].AsInt;
		} 

		public int BuildingId { get; private set; }

		public AllianceBuildingType BuildingType { get; private set; }

		public int Level { get; private set; }
	}
}
