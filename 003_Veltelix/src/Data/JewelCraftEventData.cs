/*
 * Fills the inherited list from the socket event's "jct" array and stamps each entry with the
 * event's receive time.
 */
using System.Collections.Generic;



using SimpleJson;



using Braredex.Vikings.Server.API.Dictionary;

using Server;



namespace Data

{

	public class JewelCraftEventData : StoneCraftEventData<JewelCraftData>

	{

		public JewelCraftEventData(SocketEventData data)

		{

			JSONArray array = data.GetArray("jct");

			if (array == null) return;



			foreach (JSONNode node in array)

			{

				List.Add(new JewelCraftData(node, data.ReceiveTime));

			}

		}

	}

}
