/*
 * Spacing between user info parts is 5 units, registered with AddCompactControl.
 */
using UnityEngine;
using Data;


namespace Veltelix
{
    public class UserInfoDialog : global::UserInfoDialog
    {
		public UserInfoDialog()
        {
        }

		protected override void AddSpacing(DynamicControl layout)
		{
			AddCompactControl(layout.AddChild<VBorderSpacingControl>(new VBorderSpacingControl(5)));
		}
    }
}
