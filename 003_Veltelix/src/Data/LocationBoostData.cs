/*
 * A timed boost on a location, with its BoostType read from "bid".
 */
using Braredex.Vikings.Server.API.Dictionary;

namespace Data
{
	public class LocationBoostData : SimpleTimerData
	{
		public LocationBoostData(SimpleJson.JSONNode data, System.DateTime receiveTime) : base(data, receiveTime)
		{
		}

		public BoostType Id
		{
			get { return (BoostType) GetCachedInt("bid"); }
		}
	}
}
