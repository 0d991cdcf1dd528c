

/*
 * Sets spacing for the sentinel building info panel: a plain background with a 15-unit top border
 * inside it, no scroll top spacing, and a 1-unit border added to the scroll before the items.
 */
namespace Veltelix
{
    public class SentinelBuildingInfoPanel : global::SentinelBuildingInfoPanel
    {
        public SentinelBuildingInfoPanel() : base()
        {
        }

        protected override BackgroundControl CreateBackground()
        {
            // The background is returned without being added as a child here.
            return new BackgroundControl();
        }

        protected override void BackgroundTopSpacing(DynamicControl control)
        {
            control.AddChild<VBorderSpacingControl>(new VBorderSpacingControl(15));
        }

        protected override void ScrollTopSpacing()
        {
        }

        protected override  void BeforeItemsSpacing()
        {
            AddChildToScroll(new VBorderSpacingControl(1));
        }
    }
}
