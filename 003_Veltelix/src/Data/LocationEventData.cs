/*
 * Converts a socket event into a city id from "cid" and locations built from the "lst" array. If
 * the array is absent, the list stays empty.
 */
using System.Collections.Generic;
using Server;
using SimpleJson;

namespace Data
{
    public class LocationEventData
    {
        public readonly List<LocationData> List = new List<LocationData>();

        public LocationEventData(SocketEventData data)
        {
            CityId = data.GetInt("cid");

            var ja = data.GetArray("lst");
            if (ja != null)
                foreach (JSONNode d in ja)
                    List.Add(new LocationData(d));
        }

        public int CityId { get; private set; }
    }
}
