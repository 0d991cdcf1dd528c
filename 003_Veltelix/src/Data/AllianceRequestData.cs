using SimpleJson;

namespace Data
{
	public class AllianceRequestData : BaseData
	{
		public AllianceRequestData(JSONNode data) : base(data) { }
	}
}
