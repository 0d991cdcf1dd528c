/*
 * Supplies the name-change panel's background spacing as vertical border spacers of 17 above and
 * 22 below.
 */
namespace Veltelix
{
    public class ChangePlayerNamePanel : global::ChangePlayerNamePanel
    {
        public ChangePlayerNamePanel() : base()
        {
        }
        protected override DynamicControl BackgroundTopSpacing()
        {
            return new VBorderSpacingControl(17);
        }
        protected override DynamicControl BackgroundBottomSpacing()
        {
            return new VBorderSpacingControl(22);
        }
    }
}
