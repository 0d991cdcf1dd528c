/*
 * Shared base for timed building entries. It reads id, level, placement and queue keys from JSON
 * and uses the queue key as the timer key. Finding the dictionary entry is left to subclasses.
 */
using SimpleJson;
using System;

namespace Data
{
	public abstract class BuildingData : TimerData
	{
		public BuildingData( JSONNode data, DateTime receiveTime ) : base(data, receiveTime) { }

		public int Id { get { return GetCachedInt("bid"); } }
		public string Key { get { return GetCachedString("bkk"); } }
		public int Level { get { return GetCachedInt("l"); } }
		public int PlacementId { get { return GetCachedInt("pid"); } }
		public int Rotation { get { return GetCachedInt("r"); } }
		public string QueueKey  { get { return GetCachedString("ckk"); } }
		public override string TimerKey { get { return QueueKey; } }
		public string DestroyKey { get { return GetCachedString("dkk"); } }
		public virtual bool IsAllianceBuilding { get; set; }

		public abstract DictionaryInfo.Building Building { get; }
		/// <summary>
		/// Null when no dictionary entry resolves or that entry has no data for the current level;
		/// a missing "l" reads as level 0 and goes through the same check.
		/// </summary>
		public DictionaryInfo.BuildingLevel CurrentLevelBuilding
		{
			get
			{
				var building = Building;
				if(building == null) return null;

				return building.Levels.ContainsKey(Level) ? building.Levels[Level] : null;
			}
		}
	}
}
