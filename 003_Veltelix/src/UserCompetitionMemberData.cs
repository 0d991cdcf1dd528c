using SimpleJson;
using Data;

public class UserCompetitionMemberData : BaseData
{
	public UserCompetitionMemberData(JSONNode data) : base(data) { }
}
