using SimpleJson;

namespace Data
{
	public class AllianceCityWallInfo : BaseData
	{
		public AllianceCityWallInfo(JSONNode data) : base(data) { }
	}
}
