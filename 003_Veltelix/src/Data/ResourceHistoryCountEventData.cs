using System.Collections.Generic;

namespace Data
{
	/// <summary>
	/// The new count of the alliance city store history ("c") and the entries added since
	/// ("hst"); List is null when the event carries none.
	/// </summary>
	public class ResourceHistoryCountEventData
	{
		public ResourceHistoryCountEventData(Server.SocketEventData data)
		{
			Count = data.GetInt("c");

			var array = data.GetArray("hst");
			if (array == null) {
				return;
			}

			List = new List<ResourceHistoryData>();
			foreach (var node in array) {
				List.Add(new ResourceHistoryData(node));
			}
		}

		public int Count { get; private set; }

		public List<ResourceHistoryData> List { get; private set; }
	}
}
