/*
 * Quest on training a unit, its unit id read from "unitId" after the common quest fields.
 */
namespace DictionaryInfo
{
	public class TrainQuest : QuestBase
	{
		public TrainQuest(SimpleJson.JSONNode data) : base(data)
		{
			Unit = (Braredex.Vikings.Server.API.Dictionary.UnitId)data["unitId"].AsInt;
		}

		public Braredex.Vikings.Server.API.Dictionary.UnitId Unit { get; private set; }
	}
}
