/*
 * Gives the rename panel's background border spacers of 17 above and 22 below, each created fresh
 * per call.
 */
using Data;
using DictionaryInfo;

namespace Veltelix
{
	public class ChangeAllianceCityNamePanel : global::ChangeAllianceCityNamePanel
	{
		protected override DynamicControl BackgroundTopSpacing() { return new VBorderSpacingControl(17); }
		protected override DynamicControl BackgroundBottomSpacing() { return new VBorderSpacingControl(22); }
	}
}
