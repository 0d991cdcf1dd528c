/*
 * Builds the unit progress block on the Blocks/Progress prefab with a fixed preferred size of 768
 * by 322.
 */
using Data;

namespace Veltelix
{
	public class UnitProgressBlock : global::UnitProgressBlock
	{
		public UnitProgressBlock() : base("Blocks/Progress") { }

		public override Point PreferableSize { get { return new Point(768, 322); } }
	}
}
