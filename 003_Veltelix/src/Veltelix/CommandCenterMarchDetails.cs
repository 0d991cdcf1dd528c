/*
 * Builds the command center march details view: a scroll framed by two border spacers, holding a
 * march info block and a mining shield block, both resolved through IoCSetup with the march.
 */
using Data;
using Navigation;

namespace Veltelix
{
    public class CommandCenterMarchDetails : global::CommandCenterMarchDetails
    {
        #region Constructors
        
        protected CommandCenterMarchDetails(MarchBaseData march)
            : base(march)
        {
        }

        #endregion

        #region Methods

        protected override void PrepareControls()
        {
            AddChild(new VBorderSpacingControl(13));
            _scroll = AddChild<Scroll>();
            AddChild(new VBorderSpacingControl(12));
            _scroll.AddChild<MarchDetailsInfo>(IoCSetup.Resolve<MarchDetailsInfo>(MarchBase));
            _scroll.AddChild<MarchDetailsMiningShieldBlock>(IoCSetup.Resolve<MarchDetailsMiningShieldBlock>(MarchBase));
        }
        
        #endregion
    }
}
