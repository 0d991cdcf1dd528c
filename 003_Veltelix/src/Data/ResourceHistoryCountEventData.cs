using SimpleJson;

namespace Data
{
	public class ResourceHistoryCountEventData : BaseData
	{
		public ResourceHistoryCountEventData(JSONNode data) : base(data) { }
	}
}
