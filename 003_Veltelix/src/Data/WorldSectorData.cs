/*
 * Reads a world map sector from a socket event. The base class takes the sector X, Y and kingdom
 * id. The derived class adds one LocationData per "cs" entry, each stamped with the event's
 * receive time.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Data {
    public class WorldSectorData : WorldSectorDataBase {
        public readonly List<LocationData> Locations = new List<LocationData>(32);
        public WorldSectorData(Server.SocketEventData data) : base(data) {
            var jsonData = data.GetArray("cs");
            // Without a "cs" array the sector keeps an empty location list.
            if (jsonData == null)
                return;

            for (int i = 0; i < jsonData.Count; i++)
                Locations.Add(new LocationData(jsonData[i], data.ReceiveTime));
        }
    }

    public class WorldSectorDataBase {
        public int X, Y;
        public int KingdomId;
        public WorldSectorDataBase(Server.SocketEventData data) {
            X = data.GetInt("sx");
            Y = data.GetInt("sy");
            KingdomId = data.GetInt("kid");
        }
    }
}
