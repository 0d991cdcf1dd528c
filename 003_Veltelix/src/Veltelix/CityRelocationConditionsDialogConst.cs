/*
 * Holds one layout constant: a width of 603.
 */
namespace Veltelix
{
    public class CityRelocationConditionsDialogConst
    {
		public const int Width = 603;
    }
}
