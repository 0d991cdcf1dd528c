using SimpleJson;

namespace Data
{
	public class AllianceRuleData : BaseData
	{
		public AllianceRuleData(JSONNode data) : base(data) { }
	}
}
