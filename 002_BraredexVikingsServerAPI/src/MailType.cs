namespace Braredex.Vikings.Server.API
{
	/// <summary>
	/// Mail kinds. Values are positional.
	/// </summary>
	public enum MailType
	{
		Undefined,
		System,
		Private,
		Battle,
		Reinforce,
		Support,
		SpyFail,
		ReinforceFail,
		AttackFail,
		Loot,
		AssaultMarchFail,
		HeroMonsterFail,
		HeroMonsterBattle
	}
}
