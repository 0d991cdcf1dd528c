using System.Collections.Generic;
using SimpleJson;

namespace Data
{
	/// <summary>
	/// The members of an alliance, built from an array node ("mmb"); any other node gives an empty
	/// list.
	/// </summary>
	public class AllianceMemberEventData : BaseData
	{
		public readonly List<AllianceMemberData> List = new List<AllianceMemberData>();

		public AllianceMemberEventData(JSONNode data) : base(data)
		{
			var array = data != null ? data.AsArray : null;
			if (array == null) {
				return;
			}

			foreach (JSONNode node in array) {
				List.Add(new AllianceMemberData(node));
			}
		}
	}
}
