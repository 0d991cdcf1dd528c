/*
 * Turns a JSON array of "rid"/"v" pairs into a map from resource type to amount. A later duplicate
 * id overwrites an earlier one, and input that is not an array leaves the map empty.
 */
using Braredex.Vikings.Server.API.Dictionary;
using System.Collections.Generic;
using SimpleJson;

namespace Data
{
	public class ResourcesData : BaseData
	{
		public readonly Dictionary<ResourceType, int> Resources = new Dictionary<ResourceType, int>(EnumComparer.ResourceType);

		public ResourcesData(JSONNode data) : base(data)
		{
			JSONArray arr = data.AsArray;
			if (arr == null)
			{
				return;
			}
			foreach (JSONNode node in arr)
			{
				Resources[(ResourceType)node["rid"].AsInt] = node["v"].AsInt;
			}
		}
	}
}
