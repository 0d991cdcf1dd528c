/*
 * Fills the top and bottom spacing hooks of the command center marches list with SpacingControl(0,
 * 15) and SpacingControl(0, 12).
 */
namespace Veltelix
{
    public class CommandCenterMarchesContent : global::CommandCenterMarchesContent
    {        
        #region Methods
        
        protected override void TopSpacing()
        {
            AddChild(new SpacingControl(0, 15));
        }

        protected override void BottomSpacing()
        {
            AddChild(new SpacingControl(0, 12));
        }
        
        #endregion
    }
}
