using SimpleJson;

namespace Data
{
	public class CompetitionEventData : BaseData
	{
		public CompetitionEventData(JSONNode data) : base(data) { }
	}
}
