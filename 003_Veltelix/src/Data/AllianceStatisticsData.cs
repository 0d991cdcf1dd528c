using SimpleJson;

namespace Data
{
	/// <summary>
	/// The statistics of the player's alliance, as the server sends them.
	/// </summary>
	public class AllianceStatisticsData : BaseData
	{
		public AllianceStatisticsData(JSONNode data) : base(data) { }
	}
}
