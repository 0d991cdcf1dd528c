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
		public readonly Dictionary<MessageType, AllianceShortRequests> Dictionary = new Dictionary<MessageType, AllianceShortRequests>();

		public AllianceShortRequestEventData(Server.SocketEventData data)
		{
			var array = data.GetArray("rqs");
			if (array == null) {
				return;
			}

			foreach (var node in array) {
				var type = (MessageType)node["tid"].AsInt;
				AllianceShortRequests requests;
				if (!Dictionary.TryGetValue(type, out requests)) {
					requests = new AllianceShortRequests();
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

	public class AllianceShortRequests
	{
		public readonly List<int> Alliances = new List<int>();
	}
}
