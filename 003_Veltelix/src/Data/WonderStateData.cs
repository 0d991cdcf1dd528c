/*
 * Reads a wonder location's state from "sid", its state time from "sts" and an alliance id from
 * "aid".
 */
using SimpleJson;
using Braredex.Vikings.Server.API.Dictionary;

namespace Data
{
	public class WonderStateData : BaseData
	{
		public WonderStateData(JSONNode data) : base(data) { }

		public WonderLocationState State { get { return (WonderLocationState) GetCachedInt("sid"); } }
		public int StateTime { get { return GetCachedInt("sts"); } }
		public int AllianceId { get { return GetCachedInt("aid"); } }
	}
}
