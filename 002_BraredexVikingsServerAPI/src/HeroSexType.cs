/*
 * A hero's sex, with Undefined as the zero default.
 */
namespace Braredex.Vikings.Server.API
{
	public enum HeroSexType
	{
		Undefined,
		Male,
		Female
	}
}
