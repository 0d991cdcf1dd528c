using SimpleJson;

namespace Data
{
	public class AllianceMarketHistoryEventData : BaseData
	{
		public AllianceMarketHistoryEventData(JSONNode data) : base(data) { }
	}
}
