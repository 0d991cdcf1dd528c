/*
 * Edits the free-text comment attached to a blacklisted user or a contact in a modal dialog. The
 * constructor hooks CheckSize to changes of the comment property and Clean removes that hook, so
 * Clean has to run when the dialog is discarded. UpdateControls fills the captions and seeds the
 * comment with the text passed in. SaveClick then sends the edited text to the blacklist or
 * contacts service, chosen by the panel's "type" value, and closes the dialog.
 */
using EZData;
    public class BlacklistUserCommentControl : DialogControl
    {
        /// <summary>
        /// Used only by the remaining-characters counter: CheckSize reports 0 once the text is
        /// longer than this, and nothing here shortens the text.
        /// </summary>
        private const int MaxCharacters = 255;
        private readonly int _userId;
        private readonly string _description;

        public BlacklistUserCommentControl(int userId, string description)
            : base("EnemyPlayerPanel/Modal/InputCommentControl2")
        {
            _userId = userId;
            _description = description;
            CommentTextProperty.OnChange += CheckSize;
        }

        private readonly Property<string> _privateCharactarsCaptionProperty = new Property<string>();

        public Property<string> CharactarsCaptionProperty
        {
            get { return _privateCharactarsCaptionProperty; }
        }

        public string CharactarsCaption
        {
            get { return CharactarsCaptionProperty.GetValue(); }
            set { CharactarsCaptionProperty.SetValue(value); }
        }

        private readonly Property<string> _privateCharactersCountProperty = new Property<string>();

        public Property<string> CharactersCountProperty
        {
            get { return _privateCharactersCountProperty; }
        }

        public string CharactersCount
        {
            get { return CharactersCountProperty.GetValue(); }
            set { CharactersCountProperty.SetValue(value); }
        }

        private readonly Property<string> _privateSaveButtonTextProperty = new Property<string>();

        public Property<string> SaveButtonTextProperty
        {
            get { return _privateSaveButtonTextProperty; }
        }

        public string SaveButtonText
        {
            get { return SaveButtonTextProperty.GetValue(); }
            set { SaveButtonTextProperty.SetValue(value); }
        }

        private readonly Property<string> _privateCancelButtonTextProperty = new Property<string>();

        public Property<string> CancelButtonTextProperty
        {
            get { return _privateCancelButtonTextProperty; }
        }

        public string CancelButtonText
        {
            get { return CancelButtonTextProperty.GetValue(); }
            set { CancelButtonTextProperty.SetValue(value); }
        }

        private readonly Property<string> _privateCommentTextProperty = new Property<string>();

        public Property<string> CommentTextProperty
        {
            get { return _privateCommentTextProperty; }
        }

        public string CommentText
        {
            get { return CommentTextProperty.GetValue(); }
            set { CommentTextProperty.SetValue(value); }
        }

        public override void Clean()
        {
            CommentTextProperty.OnChange -= CheckSize;
            base.Clean();
        }

        protected override void UpdateControls()
        {
            base.UpdateControls();
            CancelButtonText = Language.Common.Cancel;
            SaveButtonText = Language.Common.Save;
            CharactarsCaption = Language.Information_AboutOtherPlayers_Dialog.CommentContact;
            CommentText = _description;
            // Called directly so the counter is set whether or not assigning CommentText raised
            // OnChange.
            CheckSize();
        }

        public void SaveClick()
        {
            // Comparing against the text the dialog opened with means an unchanged comment is
            // never sent; an alert is shown instead, and its button just steps back.
            if (_description != CommentText)
            {
                // The panel data key "type" picks the server list: Blacklist updates the blocked
                // user's entry, and any other value updates the contact.
                if (Data.Get<UserInfoDialogType>("type") == UserInfoDialogType.Blacklist)
                {
                    CoreBase.Server.BlackList.UpdateBlackuser(_userId, CommentText);
                }
                else
                {
                    CoreBase.Server.Contacts.UpdateContact(_userId, CommentText);
                }
                // Reuses CancelClick to play the close sound and leave the dialog after sending.
                CancelClick();
            }
            else
            {
                PanelManager.OpenAlertDialog(Language.Message.Attention,
                    Language.Message.YouHaventMadeAnyChanges, PanelManager.Back, Language.Common.Close, null, null,
                    false);
            }
        }

        public void CancelClick()
        {
            SoundManager.Instance.PlaySoundByName("window_close", false, string.Empty, null);
            PanelManager.Back();
        }

        private void CheckSize()
        {
            // The remaining count is clamped at zero: a 250-character comment shows "5", and one
            // of 300 shows "0" rather than a negative number.
            CharactersCount = CommentText.Length > MaxCharacters ? "0" : (MaxCharacters - CommentText.Length).ToString();
        }
    }

