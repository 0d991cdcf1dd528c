/*
 * Sets the barrack training layout spacing: a 16-unit border spacer on top and a 7-high separator.
 */
using Data;

namespace Veltelix
{
	public class BarrackTrainContent : global::BarrackTrainContent
	{
		protected override void AddTopBorder()
		{
			this.AddChild<VBorderSpacingControl>(new VBorderSpacingControl(16));
		}

		protected override void AddSeparator()
		{
			this.AddChild<SpacingControl>(new SpacingControl(0, 7));
		}
	}
}
