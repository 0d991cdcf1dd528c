namespace Braredex.Vikings.Server.API
{
	/// <summary>
	/// The kinds of battle mail report.
	/// </summary>
	public enum BattleMailType
	{
		Undefined,
		BattleAttack,
		BattleDefence,
		SpyAttack,
		SpyDefence,
		ResourceCollect,
		Assault,
		AssaultDefence
	}
}
