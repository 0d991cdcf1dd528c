/*
 * Adds border spacing around boost panel content: 15 units at the top and 10 at the bottom.
 */
namespace Veltelix
{
    public class BoostPanelContentHelper : IBoostPanelContentHelper
    {
        public BoostPanelContentHelper()
        {
        }

        public void AddTopBorder(DynamicControl layout)
        {
			layout.AddChild(new VBorderSpacingControl(15));
        }

        public void AddBottomBorder(DynamicControl layout)
        {
			layout.AddChild(new VBorderSpacingControl(10));
        }
    }
}
