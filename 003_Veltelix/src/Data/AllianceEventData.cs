using SimpleJson;

namespace Data
{
	public class AllianceEventData : BaseData
	{
		public AllianceEventData(JSONNode data) : base(data) { }
	}
}
