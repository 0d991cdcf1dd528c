/*
 * Turns a socket event's "uiq" array into UnitImproveQueueData items that share the event's
 * receive time. Without the array, the list is empty rather than null.
 */
using System.Collections.Generic;

public class UnitImproveQueueEventData {
    public UnitImproveQueueEventData(Server.SocketEventData data) {
        Improves = new List<UnitImproveQueueData>();

        var queuesData = data.GetArray("uiq");
        if (queuesData == null)
            return;

        foreach (var rawData in queuesData)
            Improves.Add(new UnitImproveQueueData(rawData, data.ReceiveTime));
    }

    public List<UnitImproveQueueData> Improves { get; private set; }
}
