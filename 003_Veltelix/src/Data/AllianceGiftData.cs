using SimpleJson;

namespace Data
{
	public class AllianceGiftData : BaseData
	{
		public AllianceGiftData(JSONNode data) : base(data) { }
	}
}
