using SimpleJson;

namespace Data
{
	public class CompetitionMemberData : BaseData
	{
		public CompetitionMemberData(JSONNode data) : base(data) { }
	}
}
