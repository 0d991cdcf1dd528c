using SimpleJson;

namespace Data
{
	public class AllianceStatisticsData : BaseData
	{
		public AllianceStatisticsData(JSONNode data) : base(data) { }
	}
}
