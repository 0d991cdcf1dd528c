

/*
 * Lays out the send-units panel: a background with an 18-unit spacer at its top, fixed borders and
 * unit separators, no hero separator or scroll spacing, and the hero block placed in the scroll
 * rather than on the background.
 */
namespace Veltelix
{
    public class WorldSendUnitsPanelHelper : IWorldSendUnitsPanelHelper
    {
        public DynamicControl AddBackground( DynamicControl layout )
        {
            // The background is returned so the caller adds its content after the spacer.
            var bg = layout.AddChild<BackgroundControl>(new BackgroundControl());
            bg.AddChild<SpacingControl>(new SpacingControl( 0, 18 ));

            return bg;
        }

        public void AddBottomBorder( DynamicControl layout )
        {
            layout.AddChild<VBorderSpacingControl>( new VBorderSpacingControl( 7 ) );
        }

        public void AddHeroSeparator( DynamicControl layout )
        {
        }

        public void AddUnitSeparator( DynamicControl layout )
        {
            layout.AddChild<SpacingControl>(new SpacingControl( 0, 6 ));
        }

        public void AddScrollTopBorder( DynamicControl layout )
        {
            layout.AddChild<VBorderSpacingControl>( new VBorderSpacingControl( 10 ) );
        }

        /// <summary>
        /// Returns the background passed in; the scroll argument is not used.
        /// </summary>
        public DynamicControl GetParentForHeroBlock(Scroll scroll, DynamicControl bg)
        {
            return bg;
        }

        public void AddScrollSpacing(DynamicControl scroll)
        {
            
        }

        /// <summary>
        /// Of the two hero placement hooks only the scroll one calls AddHeroBlock, so the hero
        /// block is added exactly once.
        /// </summary>
        public void AddHeroBlockToBackground( global::WorldSendUnitsPanel worldSendUnitsPanel )
        {
        }

        public void AddHeroBlockToScroll( global::WorldSendUnitsPanel worldSendUnitsPanel )
        {
            worldSendUnitsPanel.AddHeroBlock();
        }

        /// <summary>
        /// Returns the unit count string unchanged.
        /// </summary>
        public string FormatUnitsNumber(string num)
        {
            return num;
        }
    }
}
