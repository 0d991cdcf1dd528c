using System.Collections.Generic;

namespace Data
{
	/// <summary>
	/// The requests of an alliance event ("rqs"); a missing array leaves the list empty.
	/// </summary>
	public class AllianceRequestEventData
	{
		public readonly List<AllianceRequestData> List = new List<AllianceRequestData>();

		public AllianceRequestEventData(Server.SocketEventData data)
		{
			var array = data.GetArray("rqs");
			if (array == null) {
				return;
			}

			foreach (var node in array) {
				List.Add(new AllianceRequestData(node));
			}
		}
	}
}
