using System.Collections.Generic;
using Server;

/// <summary>
/// Aces of an event: the list event's "aces" array, or the one ace of an update.
/// </summary>
public class AceEventData
{
	public readonly List<AceData> List = new List<AceData>();

	public AceEventData(SocketEventData data)
	{
		var array = data.GetArray("aces");
		if (array == null) {
			return;
		}

		foreach (var node in array) {
			List.Add(new AceData(node, data.ReceiveTime));
		}
	}

	public AceEventData(AceData ace)
	{
		List.Add(ace);
	}
}
