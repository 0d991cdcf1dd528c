using System.Collections.Generic;
using SimpleJson;

namespace Data
{
	/// <summary>
	/// The alliance charter: its rules ("rls") in position order.
	/// </summary>
	public class AllianceRulesData : BaseData
	{
		public readonly List<AllianceRuleData> List = new List<AllianceRuleData>();

		public AllianceRulesData(JSONNode data) : base(data)
		{
			var array = data["rls"].AsArray;
			if (array == null) {
				return;
			}

			foreach (JSONNode node in array) {
				List.Add(new AllianceRuleData(node));
			}
			List.Sort((x, y) => x.Position.CompareTo(y.Position));
		}
	}
}
