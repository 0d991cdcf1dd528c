/*
 * Parses a JSON array node into dignity timers that all share the one receive time passed in. A
 * non-array node leaves the list empty.
 */
using SimpleJson;
using Server;
using System;
using System.Collections.Generic;
using Braredex.Vikings.Server.API.Dictionary;

namespace Data
{
	public class DignityInfoEventData : BaseData
	{
		public readonly List<DignityInfoData> List = new List<DignityInfoData>();

		public DignityInfoEventData(JSONNode data, DateTime recieveTime) : base(data)
		{
			var array = data.AsArray;
			if (array == null) {
				return;
			}

			foreach (JSONNode node in array)
			{
				List.Add(new DignityInfoData(node, recieveTime));
			}
		}
	}
}
