using SimpleJson;

namespace Data
{
	public class AllianceHelpRequestEventData : BaseData
	{
		public AllianceHelpRequestEventData(JSONNode data) : base(data) { }
	}
}
