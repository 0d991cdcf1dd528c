using SimpleJson;

namespace Data
{
	public class CompetitionKingdomsStagePointsData : BaseData
	{
		public CompetitionKingdomsStagePointsData(JSONNode data) : base(data) { }
	}
}
