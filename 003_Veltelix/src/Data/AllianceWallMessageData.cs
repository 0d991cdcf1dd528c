using SimpleJson;

namespace Data
{
	public class AllianceWallMessageData : BaseData
	{
		public AllianceWallMessageData(JSONNode data) : base(data) { }
	}
}
