using SimpleJson;

namespace Data
{
	public class AllianceCityWallSectorData : BaseData
	{
		public AllianceCityWallSectorData(JSONNode data) : base(data) { }
	}
}
