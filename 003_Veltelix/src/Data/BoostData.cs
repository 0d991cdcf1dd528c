/*
 * Timer-backed boost entry reading its boost type, value and item id from "bid", "v" and "iid",
 * each zero when absent.
 */
using SimpleJson;
using Braredex.Vikings.Server.API.Dictionary;
using System;

namespace Data
{
	public class BoostData : TimerData
	{
		public BoostData( JSONNode data, DateTime receiveTime ) : base(data, receiveTime) { }

		public BoostType Id { get { return (BoostType)GetCachedInt("bid"); } }
		public int Value { get { return GetCachedInt("v"); } }
		public int BoostItemId { get { return GetCachedInt("iid"); } }
	}
}
