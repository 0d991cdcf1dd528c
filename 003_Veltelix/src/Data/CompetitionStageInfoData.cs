using SimpleJson;

namespace Data
{
	public class CompetitionStageInfoData : BaseData
	{
		public CompetitionStageInfoData(JSONNode data) : base(data) { }
	}
}
