using System.Collections.Generic;

namespace Data
{
	/// <summary>
	/// The walls standing in one map sector ("x", "y" of the sector, kingdom "kid"; walls "wls"),
	/// keyed by alliance.
	/// </summary>
	public class AllianceCityWallSectorData
	{
		public readonly Dictionary<int, AllianceCityWallInfo> Walls = new Dictionary<int, AllianceCityWallInfo>();

		public AllianceCityWallSectorData(Server.SocketEventData data)
		{
			KingdomId = data.GetInt("kid");
			X = data.GetInt("x");
			Y = data.GetInt("y");

			var array = data.GetArray("wls");
			if (array == null) {
				return;
			}

			foreach (var node in array) {
				var wall = new AllianceCityWallInfo(node);
				Walls[wall.AllianceId] = wall;
			}
		}

		public int KingdomId { get; private set; }

		public int X { get; private set; }

		public int Y { get; private set; }
	}
}
