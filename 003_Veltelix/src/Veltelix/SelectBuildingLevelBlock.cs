/*
 * Building level selection block on the empty popup background prefab, framed before and after by
 * VBorderSpacingControl(30) spacers.
 */
using Data;

namespace Veltelix
{
    public class SelectBuildingLevelBlock : global::SelectBuildingLevelBlock
    {
        #region Constructors

        public SelectBuildingLevelBlock(PanelData data)
            : base(data, "Common/EmptyPopUpControlWithBackground")
        {
        }
        #endregion

        #region Properties

        public override Point PreferableSize
        {
            get
            {
                // Set on every read, before the base computes the size, so in this override the
                // base result is always computed with maxHeight at 0.
                _preferableSizeController.SetParameter("maxHeight", 0);

                return base.PreferableSize;
            }
        }

        #endregion

        #region Methods

        protected override void BeforeSpacing()
        {
            AddChild(new VBorderSpacingControl(30));
        }

        protected override void AfterSpacing()
        {
            AddChild(new VBorderSpacingControl(30));
        }
        #endregion
    }
}
