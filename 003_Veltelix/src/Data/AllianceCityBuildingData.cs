using SimpleJson;

namespace Data
{
	public class AllianceCityBuildingData : BaseData
	{
		public AllianceCityBuildingData(JSONNode data) : base(data) { }
	}
}
