/*
 * Turns the "itm" array of a socket event into ItemData entries in order; a missing array leaves
 * the list empty.
 */
using System.Collections.Generic;

namespace Data
{
	public class ItemEventData
	{
		public readonly List<ItemData> List = new List<ItemData>();

		public ItemEventData(Server.SocketEventData data)
		{
			var array = data.GetArray("itm");
			if (array == null) return;
			foreach (var node in array)
			{
				List.Add(new ItemData(node));
			}
		}
	}
}
