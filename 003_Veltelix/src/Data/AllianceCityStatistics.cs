using SimpleJson;

namespace Data
{
	public class AllianceCityStatistics : BaseData
	{
		public AllianceCityStatistics(JSONNode data) : base(data) { }
	}
}
