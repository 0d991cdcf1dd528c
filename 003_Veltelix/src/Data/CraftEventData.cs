/*
 * Collects craft entries from the socket event's "cft" array and gives each one the event's
 * receive time. With no array, the list stays empty.
 */
using System.Collections.Generic;



using Braredex.Vikings.Server.API.Dictionary;

using Server;

using SimpleJson;



namespace Data

{
	public class CraftEventData

	{

		public readonly List<CraftData> List = new List<CraftData>();



		public CraftEventData(SocketEventData data)

		{

			JSONArray array = data.GetArray("cft");

			if (array == null) return;



			foreach (JSONNode node in array)

			{

				List.Add(new CraftData(node, data.ReceiveTime));

			}

		}

	}

}
