/*
 * Adapts the command center reinforce detail panel: no scroll spacing, fixed spacers at the scroll
 * and background bottoms, and a send-back button placed on the panel itself.
 */
namespace Veltelix
{
    public class CommandCenterReinforceDetailPanel : global::CommandCenterReinforceDetailPanel
    {
        #region Methods

        protected override void AddScrollSpacing(DynamicControl layout)
        {
        }

        protected override void AddScrollBottomSpacing(DynamicControl layout)
        {
            layout.AddChild(new SpacingControl(1, 20));
        }

        protected override void AddBackgroundBottomBorder(DynamicControl bg)
        {
            bg.AddChild(new VBorderSpacingControl(14));
        }

        protected override ReinforceSendBackButton AddSendBackButton(DynamicControl bg, DynamicControl scroll)
        {
            // The bg and scroll arguments are ignored, and the button becomes a child of this
            // panel.
            var sendBack = AddChild<ReinforceSendBackButton>();
            return sendBack;
        }
        #endregion
    }
}
