/*
 * Unpacks a kingdom map area event: the kingdom id, the x1..x2 and y1..y2 bounds, and the "cs"
 * locations, all built with the event's ReceiveTime so their timers share one reference instant.
 */
using System.Collections.Generic;
using Server;

namespace Data
{
	public class KingdomsLocationData
	{
		public int KingdomId;
		public int X1;
		public int X2;
		public int Y1;
		public int Y2;
		public readonly List<LocationData> Locations = new List<LocationData>(32);

		public KingdomsLocationData(SocketEventData data)
		{
			KingdomId = data.GetInt("kid");
			X1 = data.GetInt("x1");
			X2 = data.GetInt("x2");
			Y1 = data.GetInt("y1");
			Y2 = data.GetInt("y2");
            
			var dataArray = data.GetArray("cs");
			if (dataArray == null) return;

			for (int i = 0; i < dataArray.Count; i++)
			{
				Locations.Add(new LocationData(dataArray[i], data.ReceiveTime));
			}
		}
	}
}
