using System.Collections.Generic;
using Braredex.Vikings.Server.API;

namespace Data
{
	/// <summary>
	/// The player's requests in short form: for each kind of request ("tid"), the ids of the
	/// alliances it is open with ("ids"). Entries come from the "rqs" array.
	/// </summary>
	public class AllianceShortRequestEventData
	{
		public readonly Dictionary<MessageType, AllianceShortRequestData> Dictionary = new Dictionary<MessageType, AllianceShortRequestData>();

		public AllianceShortRequestEventData(Server.SocketEventData data)
		{
			var array = data.GetArray("rqs");
			if (array == null) {
				return;
			}

			foreach (var node in array) {
				var type = (MessageType)node["tid"].AsInt;
				AllianceShortRequestData requests;
				if (!Dictionary.TryGetValue(type, out requests)) {
					requests = new AllianceShortRequestData();
					Dictionary[type] = requests;
				}

				var ids = node["ids"].AsArray;
				if (ids == null) {
					continue;
				}

				foreach (var id in ids) {
					requests.Alliances.Add(id.AsInt);
				}
			}
		}
	}

	public class AllianceShortRequestData
	{
		public readonly List<int> Alliances = new List<int>();
	}
}
