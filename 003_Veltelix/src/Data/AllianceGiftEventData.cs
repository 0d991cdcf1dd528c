/*
 * Builds one gift per entry of the event's present array; a missing array leaves the list empty.
 */
using System.Collections.Generic;

namespace Data
{
	/// <summary>
	/// The alliance presents of an event ("presents").
	/// </summary>
	public class AllianceGiftEventData
	{
		public readonly List<AllianceGiftData> List = new List<AllianceGiftData>();

		public AllianceGiftEventData(Server.SocketEventData data)
		{
			var array = data.GetArray("presents");
			if (array == null) {
				return;
			}

			foreach (var node in array) {
				// Every gift's countdown is measured from this one event's receive time.
				List.Add(new AllianceGiftData(node, data.ReceiveTime));
			}
		}
	}
}
