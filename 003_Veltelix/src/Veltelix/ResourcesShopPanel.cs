/*
 * Drops the resources shop's own top spacing and gives its background a 16-unit top border
 * instead.
 */
using Data;
using Braredex.Vikings.Server.API.Dictionary;


namespace Veltelix
{
    public class ResourcesShopPanel : global::ResourcesShopPanel
    {
        public ResourcesShopPanel() : base() { }


        protected override void TopSpacing()
        {
        }

        protected override void BackgroundTopSpacing(DynamicControl control)
        {
            control.AddChild<VBorderSpacingControl>(new VBorderSpacingControl(16));
        }

    }
}
