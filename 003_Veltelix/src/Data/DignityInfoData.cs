/*
 * Timer record for one dignity, holding its id, state, end times, total time and holder.
 */
using SimpleJson;
using System;


using Braredex.Vikings.Server.API.Dictionary;



namespace Data
{
	public class DignityInfoData : TimerData
	{
		public DignityInfoData(JSONNode data, DateTime receiveTime) : base(data, receiveTime) { }

		public DignityId DignityId { get { return (DignityId)GetCachedInt("did"); } }
		public DignityState DignityState { get { return (DignityState)GetCachedInt("pkk"); } }
		public int DignityEndTime { get { return GetCachedInt("st"); } }
		public int UserDignityEndTime { get { return GetCachedInt("t"); } }
		public int UserDignityTotalTime { get { return GetCachedInt("S"); } }
		public UserData User { get { return GetCached<UserData>("usr"); } }

		/// <summary>
		/// Keys the timer by the numeric dignity id; for example, id 3 gives "3".
		/// </summary>
		public override string TimerKey {
			get { return ((int)DignityId).ToString(); }
		}

		/// <summary>
		/// Seconds from the inherited ServerTime to DignityEndTime; for example, 1000 minus 940
		/// gives 60. The result is negative once the end has passed.
		/// </summary>
		public int DignityLeftSeconds { get { return DignityEndTime - ServerTime; } }
	}
}
