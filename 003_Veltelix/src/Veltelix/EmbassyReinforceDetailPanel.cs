/*
 * Adapts the embassy reinforce detail panel. The scroll gets no extra spacing, info and army
 * blocks are resolved through IoCSetup with the reinforcement, and a border spacer closes the
 * background.
 */
using Data;

namespace Veltelix
{
    public class EmbassyReinforceDetailPanel : global::EmbassyReinforceDetailPanel
    {
        #region Methods

        protected override void AddScrollSpacing(DynamicControl scroll)
        {
        }

        protected override DynamicControl AddWithHeroBlocks(DynamicControl bg, Scroll scroll, ReinforceData reinforce)
        {
            scroll.AddChild<ReinforceInfoBlock>(IoCSetup.Resolve<ReinforceInfoBlock>(reinforce));
            var armyBlock = scroll.AddChild<ReinforceArmyBlock>(IoCSetup.Resolve<ReinforceArmyBlock>(reinforce));
            scroll.AddChild(new SpacingControl(1, 20));
            // Returns the army block rather than the trailing spacer, so callers get the block
            // itself; bg is not used.
            return armyBlock;
        }

        protected override EmbassySendBackButton AddSendBackButton(DynamicControl bg, DynamicControl scroll)
        {
            var sendBack = AddChild<EmbassySendBackButton>(IoCSetup.Resolve<EmbassySendBackButton>());
            return sendBack;
        }

        protected override void AddBottomSpacing(DynamicControl bg)
        {
            bg.AddChild(new VBorderSpacingControl(14));
        }

        #endregion
    }
}
