/*
 * Quest on a research type, read from "researchType" after the common quest fields.
 */
namespace DictionaryInfo
{
	public class ResearchQuest : QuestBase
	{
		public ResearchQuest(SimpleJson.JSONNode data) : base(data)
		{
			Research = (Braredex.Vikings.Server.API.Dictionary.ResearchType)data["researchType"].AsInt;
		}

		public Braredex.Vikings.Server.API.Dictionary.ResearchType Research { get; private set; }
	}
}
