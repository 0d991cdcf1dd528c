/*
 * Sentinel buttons whose bottom border is a SpacingControl(20, 62); nothing else differs from the
 * base.
 */
namespace Veltelix
{
    public class SentinelButtons : global::SentinelButtons
    {
        #region Constructors

        public SentinelButtons()
        {
        }

        #endregion

        #region Methods
        
        protected override void AddBottomBorder()
        {
            AddChild(new SpacingControl(20, 62));
        }

        #endregion
    }
}
