/*
 * Shows a blocked user's or a contact's name, alliance and avatar in an info dialog and offers the
 * actions for that entry. The panel data value "type" switches the behaviour: for the blacklist,
 * the main button asks a subclass to confirm unblocking; for contacts, it opens the other player's
 * panel on the mail tab. Opening that panel goes through the nested OpenEnemyPanel, which asks the
 * enemy manager for the player's statistics and shows the panel once the matching reply arrives.
 * At most one such request is held in _openEnemyPanel, and Clean disposes it. UpdateData is called
 * with fresh user data to fill the alliance and avatar fields.
 */
using System;
using Data;
using EZData;
using UnityEngine;


    public abstract class UserInfoControl : DialogControl
    {
        private readonly int _userId;
        private readonly string _userName;
        /// <summary>
        /// Pending statistics request, if any. It is replaced by each OpenEnemy call and disposed
        /// in Clean so its subscription does not outlive the dialog.
        /// </summary>
        private OpenEnemyPanel _openEnemyPanel;
        

        protected UserInfoControl(int userId, string userName)
            : base("BlackListPannel/InfoDialog/UserInfoBlockWithoutCoords")
        {
            _userId = userId;
            _userName = userName;
        }

        private readonly Property<string> _privateAllianceCaptionProperty = new Property<string>();

        public Property<string> AllianceCaptionProperty
        {
            get { return _privateAllianceCaptionProperty; }
        }

        public string AllianceCaption
        {
            get { return AllianceCaptionProperty.GetValue(); }
            set { AllianceCaptionProperty.SetValue(value); }
        }

        private readonly Property<string> _privateNameProperty = new Property<string>();

        public Property<string> NameProperty
        {
            get { return _privateNameProperty; }
        }

        public string Name
        {
            get { return NameProperty.GetValue(); }
            set { NameProperty.SetValue(value); }
        }

        private readonly Property<string> _privateAllianceProperty = new Property<string>();

        public Property<string> AllianceProperty
        {
            get { return _privateAllianceProperty; }
        }

        public string Alliance
        {
            get { return AllianceProperty.GetValue(); }
            set { AllianceProperty.SetValue(value); }
        }

        private readonly Property<string> _privateAllianceInfoProperty = new Property<string>();

        public Property<string> AllianceInfoProperty
        {
            get { return _privateAllianceInfoProperty; }
        }

        public string AllianceInfo
        {
            get { return AllianceInfoProperty.GetValue(); }
            set { AllianceInfoProperty.SetValue(value); }
        }

        private readonly Property<string> _privateUnblockButtonTextProperty = new Property<string>();

        public Property<string> UnblockButtonTextProperty
        {
            get { return _privateUnblockButtonTextProperty; }
        }

        public string UnblockButtonText
        {
            get { return UnblockButtonTextProperty.GetValue(); }
            set { UnblockButtonTextProperty.SetValue(value); }
        }

        private readonly Property<Texture2D> _privateAvatarProperty = new Property<Texture2D>();

        public Property<Texture2D> AvatarProperty
        {
            get { return _privateAvatarProperty; }
        }

        public Texture2D Avatar
        {
            get { return AvatarProperty.GetValue(); }
            set { AvatarProperty.SetValue(value); }
        }

        /// <summary>
        /// Read from panel data on every access rather than cached.
        /// </summary>
        private UserInfoDialogType Type
        {
            get { return Data.Get<UserInfoDialogType>("type"); }
        }

        public override void Clean()
        {
            if (_openEnemyPanel != null)
            {
                _openEnemyPanel.Dispose();
            }
            base.Clean();
        }

        protected override void UpdateControls()
        {
            base.UpdateControls();
            AllianceCaption = Language.Information_AboutOtherPlayers_Dialog.Alliance;
            UnblockButtonText = Type == UserInfoDialogType.Blacklist ? Language.Common.Deblock : Language.Common.Message;
            Name = _userName;
            // Closes the dialog one frame later when the entry it shows no longer exists. For the
            // blacklist this also happens when the stored entry is a different object than the one
            // passed in as "user", so a replaced entry closes the dialog too.
            if (Type == UserInfoDialogType.Blacklist)
            {
                if (!CoreBase.Game.User.BlacklistUsers.ContainsKey(_userId) || !ReferenceEquals(CoreBase.Game.User.BlacklistUsers[_userId], Data.Get<BlacklistUserData>("user")))
                {
                    Helper.Wait1Frame(PanelManager.Back);
                }
            }
            else if (!CoreBase.Game.User.Contacts.ContainsKey(_userId))
            {
                Helper.Wait1Frame(PanelManager.Back);
            }
        }

        public void UnblockClick()
        {
            if (Type == UserInfoDialogType.Blacklist)
            {
                ShowDeblockDialog();
            }
            else
            {
                OpenEnemy(EnemyPlayerPanel.EnemyPlayerPanelTab.Mail);
            }
        }

        protected abstract void ShowDeblockDialog();

        protected void UnblockUser()
        {
            // The server call takes a list, so the single id is wrapped in one.
            var ids = new System.Collections.Generic.List<int> {_userId};
            CoreBase.Server.BlackList.RemoveBlackusers(ids);
            // Back is called twice, so two panels are popped rather than only the topmost one.
            PanelManager.Back();
            PanelManager.Back();
        }

        public void InfoBtnClick()
        {
            OpenEnemy(EnemyPlayerPanel.EnemyPlayerPanelTab.Info);
        }

        protected void OpenEnemy(EnemyPlayerPanel.EnemyPlayerPanelTab tab)
        {
            // Disposing the previous request first keeps a single StatisticReceived subscription,
            // so a second click before the reply does not show the enemy panel twice.
            if (_openEnemyPanel != null)
            {
                _openEnemyPanel.Dispose();
            }
            _openEnemyPanel = new OpenEnemyPanel(_userId, tab);
        }

        public void UpdateData(UserData userData)
        {
            // A tag shorter than three characters, including an empty one, counts as no alliance;
            // for example, tag "AB" shows the not-in-alliance text.
            if (userData.Alliance.Tag.Length >= 3)
            {
                Alliance = FormatAllianceName(userData.Alliance);
            }
            else
            {
                Alliance = GetNotInAllianceText();
            }
            Helper.LoadUserAvatar(userData, AvatarProperty);
            // Builds colour markup: the caption in one colour tag and the alliance text just
            // computed in another, each closed by [-].
            AllianceInfo = "[" + UIConsts.Instance.UserInfoControlAllianceTextColor + "]" + Language.Information_AboutOtherPlayers_Dialog.Alliance + "[-][" + UIConsts.Instance.UserInfoControlAllianceColor + "]" + Alliance + "[-]";
        }

        protected virtual string GetNotInAllianceText()
        {
            return Language.Bookmarks_Dialog.ThereIsNot;
        }

        protected virtual string FormatAllianceName(AllianceData alliance)
        {
            return "[" + alliance.Tag + "]" + alliance.Name;
        }

        /// <summary>
        /// One-shot listener that subscribes in its constructor, reacts to the first statistics
        /// reply for its user, then unsubscribes.
        /// </summary>
        private class OpenEnemyPanel : IDisposable
        {
            private readonly EnemyPlayerPanel.EnemyPlayerPanelTab _tab;
            private readonly int _userId;
            private bool _disposed;

            public OpenEnemyPanel(int userId, EnemyPlayerPanel.EnemyPlayerPanelTab tab)
            {
                _tab = tab;
                _userId = userId;
                // Subscribing before RequestStatistic means a reply raised during the request call
                // is not missed.
                CoreBase.Game.EnemyManager.StatisticReceived += EnemyManager_StatisticReceived;
                CoreBase.Game.EnemyManager.RequestStatistic(_userId);
            }

            private void EnemyManager_StatisticReceived(UserStatistic v)
            {
                // Replies for other users are ignored, and the subscription stays until this
                // user's statistics arrive.
                if (v == null || v.User.Id != _userId) return;
                PanelManager.ShowEnemyPlayerPanel(v, _tab);
                Dispose();
            }

            public void Dispose()
            {
                // The flag makes repeated Dispose calls, from the handler, the owner or the
                // finalizer, harmless.
                if (_disposed) return;
                _disposed = true;
                CoreBase.Game.EnemyManager.StatisticReceived -= EnemyManager_StatisticReceived;
            }

            ~OpenEnemyPanel()
            {
                Dispose();
            }
        }
    }
    public enum UserInfoDialogType
    {
        Blacklist,
        Contacts
    }
   


