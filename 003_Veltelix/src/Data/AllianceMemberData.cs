using SimpleJson;

namespace Data
{
	public class AllianceMemberData : BaseData
	{
		public AllianceMemberData(JSONNode data) : base(data) { }
	}
}
