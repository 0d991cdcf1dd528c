

/*
 * Sets the settings panel's spacing: no top border, an 11-unit vertical spacer per AddSpacing
 * call, and a 12-unit bottom border.
 */
namespace Veltelix
{
    public class SettingsPanelHelper : ISettingsPanelHelper
    {
        public void AddTopBorder(DynamicControl layout)
        {
        }

        public void AddSpacing(DynamicControl layout)
        {
            layout.AddChild<SpacingControl>(new SpacingControl(0, 11));
        }

        public void AddBottomBorder(DynamicControl layout)
        {
            layout.AddChild<VBottomBorderSpacingControl>( new VBottomBorderSpacingControl( 12 ) );
        }
    }
}
