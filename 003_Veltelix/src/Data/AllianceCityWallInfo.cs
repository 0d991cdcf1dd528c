using System.Collections.Generic;
using SimpleJson;

namespace Data
{
	/// <summary>
	/// The wall around one alliance city: the alliance ("aid"), its kingdom ("kid") and the wall
	/// pieces on each cell ("w": entries of x, y and flags "f"). Two walls are equal when they
	/// belong to the same alliance and stand on the same cells with the same pieces.
	/// </summary>
	public class AllianceCityWallInfo : BaseData
	{
		private readonly Dictionary<Point, WallFlags> _walls = new Dictionary<Point, WallFlags>();

		public AllianceCityWallInfo(JSONNode data) : base(data)
		{
			var array = data["w"].AsArray;
			if (array == null) {
				return;
			}

			foreach (JSONNode node in array) {
				var point = new Point(node["x"].AsInt, node["y"].AsInt, KingdomId);
				_walls[point] = (WallFlags)node["f"].AsInt;
			}
		}

		public int AllianceId { get { return GetCachedInt("aid"); } }
		public int KingdomId { get { return GetCachedInt("kid"); } }

		public Dictionary<Point, WallFlags> GetWalls()
		{
			return _walls;
		}

		public override bool Equals(object obj)
		{
			var other = obj as AllianceCityWallInfo;
			if (other == null || other.AllianceId != AllianceId || other._walls.Count != _walls.Count) {
				return false;
			}

			foreach (var pair in _walls) {
				WallFlags flags;
				if (!other._walls.TryGetValue(pair.Key, out flags) || flags != pair.Value) {
					return false;
				}
			}
			return true;
		}

		public override int GetHashCode()
		{
			return AllianceId;
		}
	}
}
