using SimpleJson;

namespace Data
{
	public class CompetitionMonsterData : BaseData
	{
		public CompetitionMonsterData(JSONNode data) : base(data) { }
	}
}
