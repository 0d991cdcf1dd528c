/*
 * Price of one unit of a resource type read from "resourceId"; the value read by the base is
 * replaced with 1.
 */
using Braredex.Vikings.Server.API.Dictionary;

namespace DictionaryInfo
{
	public class JewelSimplePrice : PriceBase
	{
		public JewelSimplePrice(SimpleJson.JSONNode data) : base(data)
		{
			Value = 1;
			ResourceType = (ResourceType) data["resourceId"].AsInt;
		}

		public ResourceType ResourceType;
		public float Time { get; private set; }
	}
}
