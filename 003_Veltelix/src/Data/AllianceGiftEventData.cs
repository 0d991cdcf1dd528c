using SimpleJson;

namespace Data
{
	public class AllianceGiftEventData : BaseData
	{
		public AllianceGiftEventData(JSONNode data) : base(data) { }
	}
}
