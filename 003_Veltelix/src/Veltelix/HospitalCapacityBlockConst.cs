/*
 * Defines WoundedSeparator as a slash with a space on each side.
 */
namespace Veltelix
{
	public class HospitalCapacityBlockConst
	{
		public const string WoundedSeparator = " / ";
	}
}
