/*
 * Builds a 570 by 500 shaded confirmation dialog for expelling an alliance member. It shows an
 * attention caption bar with its close button hidden, followed by the content control that holds
 * the question, the comment box and the Yes and No buttons.
 */
using EZData;
using UnityEngine;

namespace Assets.Scripts.NGUIScripts.Dynamic.Panels.AlliancePanel.Tabs.Controls
{
    public class AllianceExpelUserDialog : DynamicDialog
    {
        public AllianceExpelUserDialog()
            : base("EmptyDialogWithShading")
        {
        }

        public override Point PreferableSize
        {
            get { return new Point(570, 500); }
        }

        protected override void CreateControls()
        {
            base.CreateControls();

            // The caption width of 570 matches the width returned by PreferableSize, so the bar
            // spans the whole dialog.
            var control = new DialogCaptionControl(null, null, 570);
            control.Text = Language.Message.Attention;
            control.CloseButtonVisible = false;
            AddChild(control);

            AddChild(new AllianceExpelUserDialogContent());
        }
    }
}
