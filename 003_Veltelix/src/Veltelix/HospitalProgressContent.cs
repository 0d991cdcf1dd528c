/*
 * Hospital progress content that adds an over-progress block ahead of the base controls and keeps
 * that block's visibility in step with its own.
 */
using Data;

namespace Veltelix
{
    public class HospitalProgressContent : global::HospitalProgressContent
    {
        #region Private variables

        private HospitalOverProgressBlock _hospitalOverProgressBlock;

        #endregion

        #region Constructors

        public HospitalProgressContent()
        {
        }

        #endregion

        #region Methods

        protected override void CreateControls()
        {
            // Created and added before base.CreateControls runs, with its VisibilityHandler wired
            // to UpdateVisibility.
            _hospitalOverProgressBlock = new HospitalOverProgressBlock();
            _hospitalOverProgressBlock.VisibilityHandler += UpdateVisibility;
            AddChild(_hospitalOverProgressBlock);
            base.CreateControls();
        }

        public override void SetVisibility(bool value)
        {
            base.SetVisibility(value);
            // Requires CreateControls to have run first, because the block is assigned only there.
            _hospitalOverProgressBlock.Visible = value;
        }
        #endregion
    }
}
