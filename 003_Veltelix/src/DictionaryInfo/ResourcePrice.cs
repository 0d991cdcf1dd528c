/*
 * Price in either a player resource or an alliance resource, chosen by the price type the base
 * constructor read.
 */
using Braredex.Vikings.Server.API.Dictionary;
using ResourceType = Braredex.Vikings.Server.API.Dictionary.ResourceType;

namespace DictionaryInfo
{
	public class ResourcePrice : PriceBase
	{
		public ResourcePrice(SimpleJson.JSONNode data) : base(data)
		{
			// Non-alliance prices fill ResourceType and leave AllianceResourceType at its default;
			// alliance prices do the reverse.
			if (Type != PriceType.AllianceResource)
			{
				// A zero "resourceType" falls back to "resourceId", so {resourceType:0,
				// resourceId:3} gives 3.
				ResourceType = (ResourceType)(data["resourceType"].AsInt == 0 ? data["resourceId"].AsInt : data["resourceType"].AsInt);
			}
			else
			{
				AllianceResourceType = (AllianceResourceType)(data["resourceType"].AsInt == 0 ? data["resourceId"].AsInt : data["resourceType"].AsInt);
			}
		}

		public ResourceType ResourceType { get; private set; }

		public AllianceResourceType AllianceResourceType { get; private set; }

		bool IsAllianceResource
		{
			get
			{
				return AllianceResourceType != AllianceResourceType.None;
			}
		}

		public override string ToString()
		{
			// The alliance resource is shown when AllianceResourceType isn't None, otherwise the
			// player resource.
			return string.Format("{0} resourse of {1}", Value, IsAllianceResource ? AllianceResourceType.ToString() : ResourceType.ToString());
		}
	}
}
