/*
 * Send resources panel that supplies its own background, plus fixed SpacingControl gaps for the
 * background top, the spacing, the bottom and the scroll hooks.
 */
namespace Veltelix
{
    public class SendResourcesPanel : global::SendResourcesPanel
    {
        #region Constructors
        public SendResourcesPanel()
        {
        }

        protected override DynamicControl AddBackground()
        {
            // The border spacer goes into the new background before the background joins the
            // panel. The background is returned so that later content is added inside it.
            var bg = new BackgroundControl();
            bg.AddChild(new VBorderSpacingControl(14));
            AddChild(bg);
            return bg;
        }

        protected override void AddBgTopBorder(DynamicControl layout)
        {
            layout.AddChild(new SpacingControl(13, 2));
        }

        protected override void AddBgSpacing(DynamicControl layout)
        {
            layout.AddChild(new SpacingControl(13, 7));
        }

        protected override void AddBgBottomBorder(DynamicControl layout)
        {
            layout.AddChild(new SpacingControl(13, 10));
        }

        protected override void AddScrollSpacing(DynamicControl layout)
        {
            layout.AddChild(new SpacingControl(13, 5));
        }
        #endregion
    }
}
