/*
 * Holds one layout constant: a dialog width of 565.
 */
namespace Veltelix
{
    public class DynamicDialogConst
    {
		public const int Width = 565;
    }
}
