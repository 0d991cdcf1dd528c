using System;
using SimpleJson;

namespace Data
{
	/// <summary>
	/// A present the alliance gave the player ("presentId", the item "iid" and its count "c"),
	/// with the countdown until it expires.
	/// </summary>
	public class AllianceGiftData : TimerData
	{
		public AllianceGiftData(JSONNode data, DateTime receiveTime) : base(data, receiveTime) { }

		public int Id { get { return GetCachedInt("presentId"); } }
		public int ItemId { get { return GetCachedInt("iid"); } }
		public int Count { get { return GetCachedInt("c"); } }
	}
}
