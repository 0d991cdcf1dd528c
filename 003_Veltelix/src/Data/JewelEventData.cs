/*
 * Fills the inherited list with jewels from the socket event's "jwr" array; if the array is
 * missing, the list stays empty.
 */
using System.Collections.Generic;



using SimpleJson;



using Server;



namespace Data

{

	public class JewelEventData : StoneEventData<JewelData>

	{

		public JewelEventData(SocketEventData data)

		{

			JSONArray array = data.GetArray("jwr");

			if (array == null)

				return;



			foreach (JSONNode node in array)

			{

				List.Add(new JewelData(node));

			}

		}

	}

}
