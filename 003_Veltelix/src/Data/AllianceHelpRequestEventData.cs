using System;
using System.Collections.Generic;
using SimpleJson;

namespace Data
{
	/// <summary>
	/// Help requests of an alliance event; the node itself must be the array, any other node
	/// leaves the list empty.
	/// </summary>
	public class AllianceHelpRequestEventData
	{
		public readonly List<AllianceHelpRequestData> List = new List<AllianceHelpRequestData>();

		public AllianceHelpRequestEventData(JSONNode data, DateTime receiveTime)
		{
			var array = data != null ? data.AsArray : null;
			if (array == null) {
				return;
			}

			foreach (JSONNode node in array) {
				List.Add(new AllianceHelpRequestData(node, receiveTime));
			}
		}
	}
}
