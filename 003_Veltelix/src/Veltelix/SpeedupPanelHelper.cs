/*
 * Sets the speed-up panel's spacing: nothing before the background, a 16-unit top border inside
 * it, a 3-unit spacer between list items, and a 12-unit bottom border after the scroll.
 */
using JetBrains.Annotations;


namespace Veltelix
{
    [PublicAPI]
    public class SpeedupPanelHelper : ISpeedupPanelHelper
    {
        public void BeforeBackgroundSpacing(DynamicControl control)
        {
            
        }

        public void BackgroundTopSpacing(DynamicControl control)
        {
            control.AddChild<VBorderSpacingControl>( new VBorderSpacingControl( 16 ) );
        }

        public void ListItemSpacing(DynamicControl control)
        {
            // Reuses a pooled SpacingControl when GetControl finds one, otherwise makes a new one.
            // The size is set afterward in both cases, so a pooled control's earlier size is
            // overwritten.
            var spacing = PoolManager.Instance.GetControl<SpacingControl>();
            if (spacing == null)
            {
                spacing = new SpacingControl( 0, 0 );
            }

            spacing.Size = new Point(0,3,0);

            control.AddChild<SpacingControl>(spacing);
        }

        public void AfterScrollSpacing(DynamicControl control)
        {
            control.AddChild<VBottomBorderSpacingControl>( new VBottomBorderSpacingControl( 12 ) );
        }
    }
}
