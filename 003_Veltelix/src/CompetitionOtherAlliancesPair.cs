using SimpleJson;
using Data;

public class CompetitionOtherAlliancesPair : BaseData
{
	public CompetitionOtherAlliancesPair(JSONNode data) : base(data) { }
}
