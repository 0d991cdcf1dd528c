/*
 * Builds a resource-to-amount map from an array of {rid, v} entries; a repeated rid keeps the last
 * amount, and a non-array node leaves it empty.
 */
using System.Collections.Generic;
using Braredex.Vikings.Server.API.Dictionary;

namespace Data
{
	public class BattleResourceData : BaseData
	{
		public readonly Dictionary<ResourceType,long> Resources = new Dictionary<ResourceType, long>(EnumComparer.ResourceType);

		public BattleResourceData(SimpleJson.JSONNode data) : base(data)
		{
			var array = data.AsArray;
			if (array == null)
				return;
			foreach (var node in array)
			{
				Resources[(ResourceType)node["rid"].AsInt] = node["v"].AsLong;
			}
		}
	}
}
