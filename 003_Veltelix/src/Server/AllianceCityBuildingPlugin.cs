/*
 * Sends alliance city building commands and reports the buildings that changed. Every command name
 * and acb.upd feed one handler. That handler parses the "acb" array into AllianceCityBuildingData
 * with the receive time and raises BuildingsChanged once with the whole list.
 */
using System.Collections.Generic;
using Braredex.Vikings.Server.API.Dictionary;
using Data;
using SimpleJson;

namespace Server
{
	public class AllianceCityBuildingPlugin : BasePlugin
	{
		public const string BUILDING_BUILD = "act.abb";

		public const string BUILDING_UPGRADE = "act.abu";

		public const string BUILDING_SPEEDUP = "act.abp";

		public const string BUILDING_CANCEL = "act.cab";

		public const string BUILDINGS_UPDATE = "acb.upd";

		/// <summary>
		/// The replies to the requests and the server's acb.upd carry the changed buildings under
		/// "acb", each with what happened to it.
		/// </summary>
		public AllianceCityBuildingPlugin(ServerController server)
		{
			server.AddServerEventListener(BUILDING_BUILD, BuildingsHandler);
			server.AddServerEventListener(BUILDING_UPGRADE, BuildingsHandler);
			server.AddServerEventListener(BUILDING_SPEEDUP, BuildingsHandler);
			server.AddServerEventListener(BUILDING_CANCEL, BuildingsHandler);
			server.AddServerEventListener(BUILDINGS_UPDATE, BuildingsHandler);
		}

		public event ParameterHandler<List<AllianceCityBuildingData>> BuildingsChanged;

		private void BuildingsHandler(SocketEventData data)
		{
			// Without a subscriber the "acb" array is not parsed; otherwise the event fires once
			// per message, not once per building.
			if (BuildingsChanged != null)
				BuildingsChanged(new ArrayData<AllianceCityBuildingData>(data.Data["acb"], data.ReceiveTime).List);
		}

		public void Build(int id, int placementId, ObtainType obtains)
		{
			// placementId goes as "pid", and the ObtainType as its integer value under "oid".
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
			// The loyalty flag is sent as 1 or 0, while forMoney is passed as a bool.
			SendAndWait(RequestBuilder.Build(BUILDING_SPEEDUP)
				.AddParam("ckk", queueKey)
				.AddParam("iid", item)
				.AddParam("p", loyalty ? 1 : 0)
				.AddParam("c", count)
				.AddParam("m", forMoney));
		}

		/// <summary>
		/// queueKey is sent under the same "ckk" name that SpeedUp uses.
		/// </summary>
		public void Cancel(string queueKey)
		{
			SendAndWait(RequestBuilder.Build(BUILDING_CANCEL)
				.AddParam("ckk", queueKey));
		}
	}
}
