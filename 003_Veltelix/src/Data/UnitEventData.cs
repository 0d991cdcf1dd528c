/*
 * Turns a city's unit event into UnitData entries. Both constructors run Process; the socket
 * variant first unwraps the data and receive time.
 */
using System;
using System.Collections.Generic;
using Server;

namespace Data
{
    public class UnitEventData
    {
        public readonly List<UnitData> List = new List<UnitData>();

        public UnitEventData(SocketEventData data)
        {
            Process(data.Data, data.ReceiveTime);
        }

        public UnitEventData(SimpleJson.JSONNode data, DateTime receiveTime)
        {
            Process(data, receiveTime);
        }

        /// <summary>Идентификатор города</summary>
        public int CityId { get; private set; }

        private void Process(SimpleJson.JSONNode data, DateTime receiveTime)
        {
            CityId = data["cid"].AsInt;

            // Units come from "unt" and, failing that, from "utq". With neither the list stays
            // empty, but CityId is still set.
            SimpleJson.JSONArray unt = data.ContainsKey("unt") ? data["unt"].AsArray : null;
            if (unt == null)
            {
                unt = data.ContainsKey("utq") ? data["utq"].AsArray : null;
            }

            if (unt == null)
            {
                return;
            }
            foreach (SimpleJson.JSONNode u in unt)
            {
                UnitData unitData = new UnitData(u, receiveTime);
                // Each unit is stamped with the event's city id.
                unitData.CityId = CityId;
                List.Add(unitData);
            }
        }
    }
}
