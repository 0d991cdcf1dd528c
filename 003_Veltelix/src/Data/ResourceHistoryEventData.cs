using SimpleJson;

namespace Data
{
	public class ResourceHistoryEventData : BaseData
	{
		public ResourceHistoryEventData(JSONNode data) : base(data) { }
	}
}
