/*
 * Fills the inherited list with runes from the socket event's "run" array; if the array is
 * missing, the list stays empty.
 */
using System.Collections.Generic;



using SimpleJson;



using Server;



namespace Data

{

	public class RuneEventData : StoneEventData<RuneData>

	{

		public RuneEventData(SocketEventData data)

		{

			JSONArray array = data.GetArray("run");

			if (array == null) return;



			foreach (JSONNode node in array)

			{

				List.Add(new RuneData(node));

			}

		}

	}

}
