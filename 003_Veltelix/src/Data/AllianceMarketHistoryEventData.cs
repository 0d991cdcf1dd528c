/*
 * Turns a socket event's "hst" array into ResourceHistoryData entries, kept in the order they
 * arrive.
 */
using System.Collections.Generic;

namespace Data
{
	/// <summary>
	/// Entries of the alliance market history ("hst").
	/// </summary>
	public class AllianceMarketHistoryEventData
	{
		public readonly List<ResourceHistoryData> List = new List<ResourceHistoryData>();

		public AllianceMarketHistoryEventData(Server.SocketEventData data)
		{
			var array = data.GetArray("hst");
			// A missing array leaves List empty, not null.
			if (array == null) {
				return;
			}

			foreach (var node in array) {
				List.Add(new ResourceHistoryData(node));
			}
		}
	}
}
