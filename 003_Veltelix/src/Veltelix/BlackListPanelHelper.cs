/*
 * Supplies spacing hooks for the black list panel. The back area gets 6 units of bottom-border
 * spacing at its top and 10 at its bottom, while the top control, scroll top and item spacing
 * hooks add nothing.
 */
namespace Veltelix
{
    public class BlackListPanelHelper : IBlackListPanelHelper
    {
        public BlackListPanelHelper()
        {
        }

        public void AddTopControl(DynamicControl control)
        {
        }

        public void BackTopSpacing(DynamicControl control)
        {
            control.AddChild(new VBottomBorderSpacingControl(6));
        }

        public void BackBottomSpacing(DynamicControl control)
        {
            control.AddChild(new VBottomBorderSpacingControl(10));
        }

        public void ScrollTopSpacing(DynamicControl control)
        {
        }

        public void AddItemSpacing(DynamicControl control)
        {
        }
    }
}
