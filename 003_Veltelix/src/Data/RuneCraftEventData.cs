/*
 * Fills the inherited list from the socket event's "rct" array and gives each rune craft the
 * event's receive time.
 */
using System.Collections.Generic;



using SimpleJson;



using Braredex.Vikings.Server.API.Dictionary;

using Server;



namespace Data

{

	public class RuneCraftEventData : StoneCraftEventData<RuneCraftData>

	{

		public RuneCraftEventData(SocketEventData data)

		{

			JSONArray array = data.GetArray("rct");

			if (array == null) return;



			foreach (JSONNode node in array)

			{

				List.Add(new RuneCraftData(node, data.ReceiveTime));

			}

		}

	}

}
