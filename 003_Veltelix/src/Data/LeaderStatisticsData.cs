using SimpleJson;

namespace Data
{
	/// <summary>
	/// The statistics of the alliance city leader, as the server sends them.
	/// </summary>
	public class LeaderStatisticsData : BaseData
	{
		public LeaderStatisticsData(JSONNode data) : base(data) { }
	}
}
