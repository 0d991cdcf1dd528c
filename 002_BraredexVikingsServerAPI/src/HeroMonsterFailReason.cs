/*
 * Reasons a hero's monster march can fail, with Undefined at 0.
 */
namespace Braredex.Vikings.Server.API
{
	public enum HeroMonsterFailReason
	{
		Undefined,
		NotInAlliance,
		NotMonsterLocation,
		EmptyLocation,
		NotEnoughSpellPower
	}
}
