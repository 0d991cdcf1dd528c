using SimpleJson;

namespace Data
{
	public class AllianceRequestEventData : BaseData
	{
		public AllianceRequestEventData(JSONNode data) : base(data) { }
	}
}
