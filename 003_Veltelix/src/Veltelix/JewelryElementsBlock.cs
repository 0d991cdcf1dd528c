/*
 * Changes two layout details of the jewelry elements block: the width of the horizontal spacing
 * between elements, and the height of the top border spacer.
 */
using Data;
using UnityEngine;
using EZData;

namespace Veltelix
{
    public class JewelryElementsBlock : global::JewelryElementsBlock
    {
        public JewelryElementsBlock()
            : base()
        {
        }
        protected override void CreateHorizontalSpacing(HorizontalLayout layout)
        {
            layout.AddChild<SpacingControl>(new SpacingControl(15, 255));
        }

        protected override DynamicControl AddTopBorder()
        {
            return AddChild<VBorderSpacingControl>(new VBorderSpacingControl(12));
        }
    }
}
