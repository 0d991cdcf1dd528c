/*
 * Sentinel content that inserts a VBorderSpacingControl(11) before its scroll and otherwise
 * behaves as the base.
 */
namespace Veltelix
{
    public class SentinelContent : global::SentinelContent
    {
        #region Constructors

        public SentinelContent()
        {
        }

        #endregion

        #region Methods

        protected override void BeforeScrollSpacing()
        {
            AddChild(new VBorderSpacingControl(11));
        }
        #endregion
    }
}
