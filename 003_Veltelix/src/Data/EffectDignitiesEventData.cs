/*
 * Contains two parsers. One gathers plain dignity ids from the socket event's "did" array, sizing
 * the list up front. The other builds effect dignity entries from a JSON array and sorts them by
 * Id through their CompareTo.
 */
using System.Collections.Generic;

using SimpleJson;

using Server;


namespace Data
{
	public class ChangeEffectDignitiesEventData
	{
		public readonly List<int> DiginityIds = new List<int>();

		public ChangeEffectDignitiesEventData(SocketEventData data)
		{
			var array = data.GetArray("did");
			if (array == null)
				return;

			DiginityIds.Capacity = array.Count;
			foreach (JSONNode node in array)
			{
				DiginityIds.Add(node.AsInt);
			}
		}
	}

	public class EffectDignitiesEventData : BaseData
	{
		public readonly List<EffectDignityData> List = new List<EffectDignityData>();

		public EffectDignitiesEventData(JSONNode data) : base(data)
		{
			JSONArray array = data.AsArray;
			if (array == null)
				return;

			foreach (JSONNode node in array)
			{
				List.Add(new EffectDignityData(node));
			}

			List.Sort();
		}
	}
}
