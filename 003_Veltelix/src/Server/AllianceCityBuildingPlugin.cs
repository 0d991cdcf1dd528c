using Braredex.Vikings.Server.API.Dictionary;
using SimpleJson;

namespace Server
{
	public class AllianceCityBuildingPlugin : BasePlugin
	{
		public const string BUILDING_BUILD = "act.abb";

		public const string BUILDING_UPGRADE = "act.abu";

		public const string BUILDING_SPEEDUP = "act.abp";

		public const string BUILDING_CANCEL = "act.cab";

		/// <summary>
		/// No server events are subscribed; results of these requests have to arrive through other
		/// listeners.
		/// </summary>
		public AllianceCityBuildingPlugin(ServerController server)
		{
		}

		public void Build(int id, int placementId, ObtainType obtains)
		{
			SendAndWait(RequestBuilder.Build(BUILDING_BUILD)
				.AddParam("bid", id)
				.AddParam("pid", placementId)
				.AddParam("oid", (int) obtains));
		}

		public void Upgrade(string key, ObtainType obtains)
		{
			SendAndWait(RequestBuilder.Build(BUILDING_UPGRADE)
				.AddParam("bkk", key)
				.AddParam("oid", (int) obtains));
		}

		public void SpeedUp(string queueKey, int item, bool loyalty, int count, bool forMoney)
		{
			SendAndWait(RequestBuilder.Build(BUILDING_SPEEDUP)
				.AddParam("ckk", queueKey)
				.AddParam("iid", item)
				.AddParam("p", loyalty ? 1 : 0)
				.AddParam("c", count)
				.AddParam("m", forMoney));
		}

		public void Cancel(string queueKey)
		{
			SendAndWait(RequestBuilder.Build(BUILDING_CANCEL)
				.AddParam("ckk", queueKey));
		}
	}
}
