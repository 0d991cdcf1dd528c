/*
 * Turns a socket event's "mnt" array into ForeignMarchData entries that all share the event's
 * receive time. A missing array leaves the list empty.
 */
using Server;
using System.Collections.Generic;

namespace Data
{
    public class ForeignMarchEventData
    {
        public readonly List<ForeignMarchData> List = new List<ForeignMarchData>();

        public ForeignMarchEventData(SocketEventData data)
        {
            SimpleJson.JSONArray a = data.GetArray("mnt");
            if (a == null)
                return;
            foreach (SimpleJson.JSONNode node in a)
            {
                ForeignMarchData marchData = new ForeignMarchData(node, data.ReceiveTime);
                
                List.Add(marchData);
            }
        }
    }
}
