/*
 * Sets the barrack unit list spacing: an 18-unit border spacer at the top and a 14-high spacer at
 * the bottom.
 */
using Data;

namespace Veltelix
{
	public class BarrackUnitListContent : global::BarrackUnitListContent
	{
		protected override void AddTopBorder()
		{
			this.AddChild<VBorderSpacingControl>(new VBorderSpacingControl(18));
		}

		protected override void AddBottomBorder()
		{
			this.AddChild<SpacingControl>(new SpacingControl(0, 14));
		}
	}
}
