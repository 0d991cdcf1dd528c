/*
 * Parses a socket event that lists the troop groups for city "cid". The groups come from "rnf",
 * which marks them all as reinforcements, or else from "def" as defenders. After that, "dfl"
 * becomes LeaderAllDefence, and each element of "unf" is added to TotalUnitsInWonder with the
 * faction from its own "fid".
 */
using System.Collections.Generic;
using Server;
using SimpleJson;

namespace Data
{
    public class ReinforceEventData
    {
        public readonly List<ReinforceData> List = new List<ReinforceData>();
        public readonly List<BattleUnitData> TotalUnitsInWonder = new List<BattleUnitData>(); //юниты со всех колод внутри вондера

        public ReinforceEventData(SocketEventData data)
        {
            CityId = data.GetInt("cid");
            JSONArray arr = data.GetArray("rnf");
            // The flag is fixed before the fallback, so groups read from "def" get false.
            bool isReinforce = arr != null; // или мы в себе или мы в другом городе
            if (arr == null)
            {
                arr = data.GetArray("def");
            }
            if (arr == null)
            {
                // When neither array exists the method stops here, leaving LeaderAllDefence null
                // and TotalUnitsInWonder empty.
                return;
            }
            foreach (JSONNode o in arr)
            {
                List.Add(new ReinforceData(o, isReinforce, CityId));
            }

            // Built with IsReinforce true and city id 0, so its units and hero take the player's
            // faction.
            LeaderAllDefence = new ReinforceData(data.Data["dfl"], true, 0);

            JSONArray unitsWithinWonder = data.GetArray("unf");
            if (unitsWithinWonder == null)
            {
                return;
            }
            for (int i = 0; i < unitsWithinWonder.Count; i++)
            {
                JSONNode jsonObj = unitsWithinWonder[i];
                BattleUnitData battleNode = new BattleUnitData(jsonObj) { Fraction = jsonObj["fid"].AsInt };
                TotalUnitsInWonder.Add(battleNode);
            }
        }

        public int CityId
        {
            get;
            private set;
        }
		public ReinforceData LeaderAllDefence
		{
			get;
			private set;
		}
	}
}
