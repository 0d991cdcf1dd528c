/*
 * Holds default caption dimensions of 570 wide and 82 high.
 */
namespace Veltelix
{
    public class DialogCaptionControlConst
    {
		public const int DefaultWidth = 570;
		public const int DefaultHeight = 82;
    }
}
