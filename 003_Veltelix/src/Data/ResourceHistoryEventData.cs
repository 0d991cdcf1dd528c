using System.Collections.Generic;

namespace Data
{
	/// <summary>
	/// A page of the alliance city store history ("hst").
	/// </summary>
	public class ResourceHistoryEventData
	{
		public readonly List<ResourceHistoryData> List = new List<ResourceHistoryData>();

		public ResourceHistoryEventData(Server.SocketEventData data)
		{
			var array = data.GetArray("hst");
			if (array == null) {
				return;
			}

			foreach (var node in array) {
				List.Add(new ResourceHistoryData(node));
			}
		}
	}
}
