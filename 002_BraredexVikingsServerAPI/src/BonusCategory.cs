/*
 * Sources a bonus can come from, with Undefined at 0.
 */
namespace Braredex.Vikings.Server.API
{
	public enum BonusCategory
	{
		Undefined,
		Boost,
		Research,
		Vip,
		Dignity,
		Monstr,
		CitySkin
	}
}
