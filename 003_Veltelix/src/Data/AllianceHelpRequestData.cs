using SimpleJson;

namespace Data
{
	public class AllianceHelpRequestData : BaseData
	{
		public AllianceHelpRequestData(JSONNode data) : base(data) { }
	}
}
