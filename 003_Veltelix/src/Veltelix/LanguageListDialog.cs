/*
 * Adds a background with 16 units of spacing at its top, 10 units above the scroll, and nothing
 * below the scroll.
 */
namespace Veltelix
{
    public class LanguageListDialog : global::LanguageListDialog
    {
		protected override DynamicControl CreateBackground()
		{
			var bg = AddChild<BackgroundControl>();
			bg.AddChild(new VBorderSpacingControl(16));
			return bg;
		}

		protected override void ScrollTopSpacing(DynamicControl control)
		{
			control.AddChild(new VBorderSpacingControl(10));
		}
		
		protected override void ScrollBottomSpacing(DynamicControl control)
		{
		}
    }
}
