using SimpleJson;
using Data;

public class CompetitionData : BaseData
{
	public CompetitionData(JSONNode data) : base(data) { }
}
