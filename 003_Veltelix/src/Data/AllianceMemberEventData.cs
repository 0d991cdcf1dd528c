using SimpleJson;

namespace Data
{
	public class AllianceMemberEventData : BaseData
	{
		public AllianceMemberEventData(JSONNode data) : base(data) { }
	}
}
