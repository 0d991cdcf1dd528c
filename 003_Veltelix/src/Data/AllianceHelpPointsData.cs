using SimpleJson;

namespace Data
{
	public class AllianceHelpPointsData : BaseData
	{
		public AllianceHelpPointsData(JSONNode data) : base(data) { }
	}
}
