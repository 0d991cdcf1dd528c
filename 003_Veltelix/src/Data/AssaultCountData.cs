using SimpleJson;

namespace Data
{
	public class AssaultCountData : BaseData
	{
		public AssaultCountData(JSONNode data) : base(data) { }
	}
}
