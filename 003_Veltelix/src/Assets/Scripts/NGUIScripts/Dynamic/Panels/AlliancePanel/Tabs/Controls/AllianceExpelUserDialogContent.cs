/*
 * Fills the expel dialog with content. It reads the chosen member from panel data under the key
 * "allianceMemberData" and builds a question naming that member. It also provides a comment box
 * that starts with a localized hint shown in italics. Selecting the box clears the hint, and
 * leaving it empty restores the hint. Yes sends the comment and the member's user id to the
 * server's alliance removal call and then goes back, while No only goes back. CreateControls has
 * to run before YesClick, since it sets the member and attaches the input handlers that Clean
 * later detaches.
 */
using System;
using EZData;
using UnityEngine;
using Data;

namespace Assets.Scripts.NGUIScripts.Dynamic.Panels.AlliancePanel.Tabs.Controls
{
    public class AllianceExpelUserDialogContent : DynamicControl
    {
        /// <summary>
        /// This is set in CreateControls, and YesClick returns without doing anything while it is
        /// still null.
        /// </summary>
        private AllianceMemberData _allianceMemberData;

        private readonly Property<string> _privateTitleProperty = new Property<string>();
        private readonly Property<string> _privateMessageInputProperty = new Property<string>();
        private readonly Property<string> _privateYesCaptionProperty = new Property<string>();
        private readonly Property<string> _privateNoCaptionProperty = new Property<string>();

        public AllianceExpelUserDialogContent()
            : base("AlliancePanel/AllianceExpelUserDialogContent")
        {
        }

        public Property<string> TitleProperty
        {
            get { return _privateTitleProperty; }
        }

        public string Title
        {
            get { return TitleProperty.GetValue(); }
            set { TitleProperty.SetValue(value); }
        }

        public Property<string> MessageInputProperty
        {
            get { return _privateMessageInputProperty; }
        }

        public string MessageInput
        {
            get { return MessageInputProperty.GetValue(); }
            set { MessageInputProperty.SetValue(value); }
        }

        public Property<string> YesCaptionProperty
        {
            get { return _privateYesCaptionProperty; }
        }

        public string YesCaption
        {
            get { return YesCaptionProperty.GetValue(); }
            set { YesCaptionProperty.SetValue(value); }
        }

        public Property<string> NoCaptionProperty
        {
            get { return _privateNoCaptionProperty; }
        }

        public string NoCaption
        {
            get { return NoCaptionProperty.GetValue(); }
            set { NoCaptionProperty.SetValue(value); }
        }

        public void YesClick()
        {
            if (_allianceMemberData == null)
                return;

            // If the box still holds the hint in italics, the comment becomes an empty string, so
            // the hint text itself is never sent as the comment.
            if (MessageInput.Equals(Language.Message.CommentsLengthNoMoreLimits) && _input.label.fontStyle == FontStyle.Italic)
            {
                MessageInput = string.Empty;
            }

            // A {0} in the comment stands for the alliance name; other braces are sent as typed.
            CoreBase.Server.Alliance.RemoveUserFromAlliance(MessageInput.Replace("{0}", _allianceMemberData.User.Alliance.Name), _allianceMemberData.User.Id);

            // Back is called right after the removal request is issued, which closes the dialog.
            PanelManager.Back();
        }

        public void NoClick()
        {
            PanelManager.Back();
        }

        public override void Clean()
        {
            base.Clean();
            // _input is null when no UIInputEx was found. Clearing it after the handlers are
            // detached means a second Clean call skips this block.
            if (_input != null)
            {
                _input.InputDeselected -= InputDeselectedHandler;
                _input.InputSelected -= InputSelectedHandler;
                _input = null;
            }
        }

        private UIInputEx _input;

        protected override void CreateControls()
        {
            base.CreateControls();
            IsFlexibleHeight = IsFlexibleWidth = true;

            // The member read here supplies the name for the title now and the user id and
            // alliance name later in YesClick.
            _allianceMemberData = Data.Get<AllianceMemberData>("allianceMemberData");
            // The localized question is wrapped in NGUI color tags, and the member name, wrapped
            // in its own color tags, is placed into the question's {0}.
            Title = string.Format("[dca563]" + Language.Message.YouSureYouWantToExpelPlayerNFromClan + "[-]", "[ffe49c]" + _allianceMemberData.User.Name + "[-]");

            YesCaption = Language.Common.Yes;
            NoCaption = Language.Common.Noo;
            // The box starts with the hint so it is not blank. The handlers swap the hint for an
            // empty string on select and put it back on deselect.
            MessageInput = Language.Message.CommentsLengthNoMoreLimits;

            // Takes the UIInputEx of this dialog.
            _input = Instance.GetComponentInChildren<UIInputEx>();

            if (_input != null)
            {
                _input.label.fontStyle = FontStyle.Italic;
                _input.InputSelected += InputSelectedHandler;
                _input.InputDeselected += InputDeselectedHandler;
            }
        }

        private void InputSelectedHandler(object sender, EventArgs e)
        {
            // Only the exact hint text is cleared, so a comment the user typed survives when the
            // box is selected again.
            if (MessageInput.Equals(Language.Message.CommentsLengthNoMoreLimits))
            {
                _input.label.fontStyle = FontStyle.Italic;
                MessageInput = string.Empty;
            }
        }

        private void InputDeselectedHandler(object sender, EventArgs e)
        {
            // An emptied box gets the hint again, and YesClick later turns that hint back into an
            // empty comment.
            if (MessageInput.Length == 0)
            {
                _input.label.fontStyle = FontStyle.Italic;
                MessageInput = Language.Message.CommentsLengthNoMoreLimits;
            }
        }
    }
}
