/*
 * Reads a city id and a building array from a socket event, trying "blq", then "bld", then "drq"
 * and using the first one present. Each element becomes a CityBuildingData carrying the event's
 * receive time and the city id.
 */
using System.Collections.Generic;
using Server;
using SimpleJson;

namespace Data
{
	public class BuildingEventData
	{
		public readonly List<BuildingData> List = new List<BuildingData>();

		public int CityId { get; private set; }

		public BuildingEventData( SocketEventData data )
		{
			CityId = data.GetInt("cid");

			var array = data.GetArray("blq");
			if(array == null)
			{
				// Get array for demolition.
				array = data.GetArray("bld");
			}

            if(array == null)
            {
                // Get array for demolition ready.
                array = data.GetArray("drq");
            }

			if(array == null)
			{
				return;
			}

			foreach(var element in array)
			{
				var building = new CityBuildingData(element, data.ReceiveTime);
				building.CityId = CityId;

				List.Add(building);
			}
		}
	}
}
