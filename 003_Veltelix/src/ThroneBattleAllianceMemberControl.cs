/*
 * An alliance member row that uses the throne battle prefab for the given user.
 */
using Data;

public class ThroneBattleAllianceMemberControl : CompetitionAllianceMemberControl
{
	public ThroneBattleAllianceMemberControl(UserData user) : base("Competitions/ThroneBattle/ThroneBattleAllianceMemberControl")
	{
		_user = user;
	}
}
