/*
 * Collects rune fragments from the socket event's "rft" array in order; without the array, the
 * list stays empty.
 */
using System.Collections.Generic;



using SimpleJson;



using Server;



namespace Data

{

	public class RuneFragmentEventData

	{

		public readonly List<RuneFragmentData> List = new List<RuneFragmentData>();



		public RuneFragmentEventData(SocketEventData data)

		{

			JSONArray array = data.GetArray("rft");

			if (array == null)

				return;



			foreach (JSONNode node in array)

			{

				List.Add(new RuneFragmentData(node));

			}

		}

	}

}
