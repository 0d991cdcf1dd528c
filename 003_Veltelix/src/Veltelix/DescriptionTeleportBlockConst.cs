/*
 * Hex colors, without brackets, for teleport description text and the item.
 */
namespace Veltelix
{
	public class DescriptionTeleportBlockConst
	{
        public const string TextColor = "553615";
		public const string ItemColor = "8D0802";
	}
}
