/*
 * Reads a daily bonus timer from the first element of "lct" only, taking its key, city type and
 * activation time. ProcessTime runs after ActivateTime is set because the overridden Time returns
 * it.
 */
using System;
using SimpleJson;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;

namespace Data
{
	public class DailyBonusData : TimerData
	{
		public DailyBonusData(JSONNode data, DateTime ReceiveTime) : base(data, ReceiveTime)
		{
			var node = data["lct"][0];
			this.DailyBonusKey = node["lti"].AsInt;
			this.CityType = (CityType)node["cid"].AsInt;
			this.ActivateTime = node["t"].AsInt;

			this.ProcessTime(ReceiveTime);
		}

		public CityType CityType { get; private set; }
		public int DailyBonusKey { get; private set; }
		public int ActivateTime { get; private set; }
		public override double Time { get { return this.ActivateTime; } }
	}
}
