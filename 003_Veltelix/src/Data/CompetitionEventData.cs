using System.Collections.Generic;

namespace Data
{
	/// <summary>
	/// Competitions of an event ("cmp"), each with the event's receive time.
	/// </summary>
	public class CompetitionEventData
	{
		public readonly List<CompetitionData> Events = new List<CompetitionData>();

		public CompetitionEventData(Server.SocketEventData data)
		{
			var array = data.GetArray("cmp");
			if (array == null) {
				return;
			}

			foreach (var node in array) {
				Events.Add(new CompetitionData(node, data.ReceiveTime));
			}
		}
	}
}
