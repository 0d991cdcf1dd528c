/*
 * March details info with its own helper colors and two buttons, cancel and speed-up, separated by
 * a spacer. UpdateButtonState shows each button according to its flag and keeps the spacer only
 * when both buttons are shown.
 */
using UnityEngine;

namespace Veltelix
{
    public class MarchDetailsInfo : global::MarchDetailsInfo
    {
        #region Controls

        private CommonButton _cancelButton;
        private CommonButton _speedupButton;
        private DynamicControl _buttonSpacing;

        #endregion

        #region Constructors

        public MarchDetailsInfo(Data.MarchBaseData march) : base(march)
        {
            // Runs after the base constructor, so the helper colors set here replace the ones the
            // base left.
            _helper.DescriptionColor = "553615";
            _helper.LocationNameColor = "8E0802";
        }

        #endregion

        #region Event handlers

        protected override void CreateButtons()
        {
            _cancelButton = AddChild<CommonButton>(
                new CommonButton("Common/GreyBigButton", Language.Common.Cancel));
            _cancelButton.Clicked += CancelClick;
            _buttonSpacing = AddChild(new SpacingControl(67));
            _speedupButton = AddChild<CommonButton>(
                new CommonButton("Common/RedBigButton", Language.Common.SpeedUp));
            _speedupButton.Clicked += SpeedupClick;
        }

        protected override void UpdateButtonState()
        {
            base.UpdateButtonState();
            _cancelButton.Visible = CancelVisible;
            _speedupButton.Visible = SpeedupVisible;
            // When both buttons are visible the SpacingControl(67) stays; with only one or neither
            // it is hidden, so no stray gap remains.
            _buttonSpacing.Visible = SpeedupVisible && CancelVisible;
            Update();
        }
   
        #endregion
    }
}
