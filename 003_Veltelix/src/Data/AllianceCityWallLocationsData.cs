using SimpleJson;

namespace Data
{
	public class AllianceCityWallLocationsData : BaseData
	{
		public AllianceCityWallLocationsData(JSONNode data) : base(data) { }
	}
}
