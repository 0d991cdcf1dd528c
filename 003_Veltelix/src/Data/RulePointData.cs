using SimpleJson;

namespace Data
{
	public class RulePointData : BaseData
	{
		public RulePointData(JSONNode data) : base(data) { }
	}
}
