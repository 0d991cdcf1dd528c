using SimpleJson;

namespace Data
{
	public class AllianceCityData : BaseData
	{
		public AllianceCityData(JSONNode data) : base(data) { }
	}
}
