using SimpleJson;

namespace Data
{
	public class AllianceShortRequestEventData : BaseData
	{
		public AllianceShortRequestEventData(JSONNode data) : base(data) { }
	}
}
