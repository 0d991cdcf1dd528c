/*
 * Quest on upgrading a building, its type read from "buildingType".
 */
namespace DictionaryInfo
{
	public class UpgradeQuest : QuestBase
	{
		public UpgradeQuest(SimpleJson.JSONNode data) : base(data)
		{
			Building = (BuildingType)data["buildingType"].AsInt;
		}

		public BuildingType Building { get; private set; }
	}
}
