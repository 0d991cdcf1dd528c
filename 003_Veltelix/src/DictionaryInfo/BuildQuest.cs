/*
 * Building quest that adds the building type, read from the capitalised "BuildingType" key, and
 * the building id to the shared quest fields.
 */
namespace DictionaryInfo
{
	public class BuildQuest : QuestBase
	{
		public BuildQuest(SimpleJson.JSONNode data) : base(data)
		{
			Building = (BuildingType)data["BuildingType"].AsInt;
			BuildingId = data["buildingId"].AsInt;
		}

		public BuildingType Building { get; private set; }

		public int BuildingId { get; private set; }
	}
}
