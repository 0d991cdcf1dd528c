using SimpleJson;

namespace Data
{
	public class MarchViewData : BaseData
	{
		public MarchViewData(JSONNode data) : base(data) { }
	}
}
