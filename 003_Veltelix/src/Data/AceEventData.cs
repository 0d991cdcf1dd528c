using SimpleJson;

namespace Data
{
	public class AceEventData : BaseData
	{
		public AceEventData(JSONNode data) : base(data) { }
	}
}
