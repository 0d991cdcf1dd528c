/*
 * Adds an 11-unit border spacer to the control it is given, both before and after that control's
 * scroll area.
 */
namespace Veltelix
{
	public class CommonBuildingContentHelper : global::CommonBuildingContentHelper
	{
		public override void BeforeScrollSpacing(DynamicControl control)
		{
			control.AddChild<VBorderSpacingControl>(new VBorderSpacingControl(11));
		}
		
		public override void AfterScrollSpacing(DynamicControl control)
		{
			control.AddChild<VBorderSpacingControl>(new VBorderSpacingControl(11));
		}
	}
}
