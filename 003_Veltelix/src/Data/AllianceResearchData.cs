using SimpleJson;

namespace Data
{
	public class AllianceResearchData : BaseData
	{
		public AllianceResearchData(JSONNode data) : base(data) { }
	}
}
