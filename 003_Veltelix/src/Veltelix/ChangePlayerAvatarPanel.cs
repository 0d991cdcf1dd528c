/*
 * Overrides the avatar panel's background borders with vertical spacers of 17 at the top and 20 at
 * the bottom, each added to the layout at index -1 and registered through AddCompactControl.
 */
namespace Veltelix
{
    internal class ChangePlayerAvatarPanel : global::ChangePlayerAvatarPanel
    {
        public ChangePlayerAvatarPanel() : base()
        {
        }
        protected override void AddBgTopBorder(DynamicControl layout)
        {
            AddCompactControl(layout.AddChild<VBorderSpacingControl>(new VBorderSpacingControl(17), -1));
        }
        protected override void AddBgBottomBorder(DynamicControl layout)
        {
            AddCompactControl(layout.AddChild<VBorderSpacingControl>(new VBorderSpacingControl(20), -1));
        }
    }
}
