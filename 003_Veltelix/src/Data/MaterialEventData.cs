/*
 * Collects materials from the socket event's "mat" array in array order; without the array, the
 * list stays empty.
 */
using System.Collections.Generic;



using SimpleJson;



using Server;



namespace Data

{

	public class MaterialEventData

	{

		public readonly List<MaterialData> List = new List<MaterialData>();



		public MaterialEventData(SocketEventData data)

		{

			JSONArray array = data.GetArray("mat");

			if (array == null) return;



			foreach (JSONNode node in array)

			{

				List.Add(new MaterialData(node));

			}

		}

	}

}
