using SimpleJson;

namespace Data
{
	public class LeaderStatisticsData : BaseData
	{
		public LeaderStatisticsData(JSONNode data) : base(data) { }
	}
}
