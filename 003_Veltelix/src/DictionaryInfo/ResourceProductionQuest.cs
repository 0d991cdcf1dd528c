/*
 * Quest on producing a resource, its type read from "resourceType" after the common quest fields.
 */
namespace DictionaryInfo
{
	public class ResourceProductionQuest : QuestBase
	{
		public ResourceProductionQuest(SimpleJson.JSONNode data) : base(data)
		{
			Resource = (Braredex.Vikings.Server.API.Dictionary.ResourceType)data["resourceType"].AsInt;
		}

		public Braredex.Vikings.Server.API.Dictionary.ResourceType Resource { get; private set; }
	}
}
