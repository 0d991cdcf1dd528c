/*
 * Supplies constants for the command center units block, and spacing hooks for its units content
 * that each add one fixed spacer: a border at the top, gaps after the tab description and inside
 * the units control, and a bottom border.
 */
namespace Veltelix
{
    public class CommandCenterUnitsBlockConst
    {
        public const int ContentPosition = -111;
        public const int ContentPositionContless = -55;
        public const int CollumnsCount = 3;
    }
    
    public class CommandCenterUnitsContent : global::CommandCenterUnitsContent
    {
        #region Methods

        protected override void TopSpacing()
        {
            AddChild(new VBorderSpacingControl(15));
        }
        
        protected override void TabDescriptionSpacing()
        {
            AddChild(new SpacingControl(0, 7));
        }
        
        protected override void UnitsSpacing(DynamicControl control)
        {
            control.AddChild(new SpacingControl(1, 7));
        }
        
        protected override void BottomSpacing()
        {
            AddChild(new VBottomBorderSpacingControl(12));
        }
        
        #endregion
    }
}
