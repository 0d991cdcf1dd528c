using Data;
using SimpleJson;

/// <summary>
/// A player's place in a competition rating.
/// </summary>
public class UserCompetitionMemberData : CompetitionMemberData
{
	public UserCompetitionMemberData(JSONNode data) : base(data) { }

	public UserData User { get { return GetCached<UserData>("usr"); } }
}
