using System.Collections.Generic;
using SimpleJson;

namespace Data
{
	/// <summary>
	/// Walls that changed ("wls"), keyed by alliance, and the wall taken down ("rm"), if any.
	/// </summary>
	public class AllianceCityWallLocationsData : BaseData
	{
		public readonly Dictionary<int, AllianceCityWallInfo> Walls = new Dictionary<int, AllianceCityWallInfo>();

		public AllianceCityWallLocationsData(JSONNode data) : base(data)
		{
			var array = data["wls"].AsArray;
			if (array == null) {
				return;
			}

			foreach (JSONNode node in array) {
				var wall = new AllianceCityWallInfo(node);
				Walls[wall.AllianceId] = wall;
			}
		}

		public AllianceCityWallInfo RemovedWall { get { return GetCached<AllianceCityWallInfo>("rm"); } }
	}
}
