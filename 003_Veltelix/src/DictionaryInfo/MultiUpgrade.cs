/*
 * Quest on a building id and a target building level, read on top of the common quest fields.
 */
namespace DictionaryInfo
{
	public class MultiUpgrade : QuestBase
	{
		public MultiUpgrade(SimpleJson.JSONNode data) : base(data)
		{
			BuildingId = data["buildingId"].AsInt;
			BuildingLevel = data["buildingLevel"].AsInt;
		}

		public int BuildingId { get; private set; }

		public int BuildingLevel { get; private set; }
	}
}
