/*
 * RecoveryData is a timer record for a count of one unit type, keyed for timers by its queue key
 * "lkk". RecoveryEventData sorts the entries of a socket event into one of three lists, chosen by
 * the constructor used and the array present. With the one-argument constructor, "unt" fills
 * UnitsList; without it, "lrr" fills QueueList, and each queue entry's nested "unt" array is
 * copied into its Units map. The two-argument constructor puts the "unt" entries into RemovedList.
 */
using Braredex.Vikings.Server.API.Dictionary;
using SimpleJson;
using System;
using System.Collections.Generic;
using Server;

namespace Data
{
	public class RecoveryData : TimerData
	{
		public RecoveryData(JSONNode data, DateTime receiveTime) : base(data, receiveTime) { }
		
		public UnitId Id { get { return (UnitId)GetCachedInt("uid"); } }
		public long Count { get { return GetCachedLong("c"); } }
		public string QueueKey { get { return GetCachedString("lkk"); } }
		public override string TimerKey { get { return QueueKey; } }
		public long RemoveCount { get { return GetCachedLong("cnt"); } }
		/// <summary>
		/// Null unless RecoveryEventData fills it from a queue entry's nested "unt" array.
		/// </summary>
		public Dictionary<UnitId, long> Units { get; set; }
	}

	public class RecoveryEventData
	{
		public readonly List<RecoveryData> UnitsList = new List<RecoveryData>();
		public readonly List<RecoveryData> QueueList = new List<RecoveryData>();
		public readonly List<RecoveryData> RemovedList = new List<RecoveryData>();

		public RecoveryEventData(SocketEventData data)
		{
			CityId = data.GetInt("cid");
			JSONArray unt = data.GetArray("unt");
			// "unt" takes priority, and "lrr" is read only when "unt" is missing, so one event
			// fills at most one of these two lists.
			if (unt == null)
			{
				unt = data.GetArray("lrr");
				if (unt == null)
				{
					return;
				}
				foreach (JSONNode node in unt)
				{
					RecoveryData recoveryData = new RecoveryData(node, data.ReceiveTime);
					JSONArray units = node["unt"] as JSONArray;
					if (units != null)
					{
						// Dictionary.Add throws ArgumentException if a unit id appears twice
						// within one queue entry.
						recoveryData.Units = new Dictionary<UnitId, long>(EnumComparer.UnitId);
						foreach (JSONNode unit in units)
						{
							recoveryData.Units.Add((UnitId)unit["uid"].AsInt, unit["c"].AsLong);
						}
					}
					recoveryData.CityId = CityId;
					QueueList.Add(recoveryData);
				}
			}
			else
			{
				foreach (JSONNode node in unt)
				{
					RecoveryData recoveryData = new RecoveryData(node, data.ReceiveTime) { CityId = CityId };
					UnitsList.Add(recoveryData);
				}
			}
		}

		/// <summary>
		/// Every entry of "unt" goes to RemovedList under this overload.
		/// </summary>
		public RecoveryEventData(SocketEventData data, bool isRemove)
		{
			CityId = data.GetInt("cid");
			JSONArray unt = data.GetArray("unt");
			foreach (JSONNode node in unt)
			{
				RecoveryData recoveryData = new RecoveryData(node, data.ReceiveTime) {CityId = CityId};
				RemovedList.Add(recoveryData);
			}
		}

		public int CityId { get; private set; }
	}
}
