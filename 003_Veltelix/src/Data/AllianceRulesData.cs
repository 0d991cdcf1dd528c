using SimpleJson;

namespace Data
{
	public class AllianceRulesData : BaseData
	{
		public AllianceRulesData(JSONNode data) : base(data) { }
	}
}
