namespace Braredex.Vikings.Server.API
{
	/// <summary>
	/// March kinds. Values are positional, so add new entries at the end.
	/// </summary>
	public enum MarchType
	{
		Undefined,
		Attack,
		Spy,
		Reinforce,
		Support,
		AssaultCreator,
		AssaultJoin,
		AssaultMemberAttack,
		AssaultCreatorAttack,
		HeroMonster,
		AllianceSupport
	}
}
