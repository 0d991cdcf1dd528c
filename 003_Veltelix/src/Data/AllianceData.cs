using SimpleJson;

namespace Data
{
	public class AllianceData : BaseData
	{
		public AllianceData(JSONNode data) : base(data) { }
	}
}
