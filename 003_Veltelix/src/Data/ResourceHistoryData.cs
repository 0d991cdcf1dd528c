using SimpleJson;

namespace Data
{
	public class ResourceHistoryData : BaseData
	{
		public ResourceHistoryData(JSONNode data) : base(data) { }
	}
}
