/*
 * Fills the avatar-change block with the avatar-change item's icon, owned count, price and
 * description, shows the user's current avatar, and preloads the ten built-in avatars. The
 * selection is an index: built-in avatars use their numeric suffix, and 11 is used when the avatar
 * is a web URL. Clicking a built-in avatar updates the path, the main preview texture and the
 * selection together. The Facebook photo is added only for a linked account with a known photo
 * URL.
 */
using Data;
using Veltelix;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

namespace Veltelix
{
    internal class ChangePlayerAvatarBlock : global::ChangePlayerAvatarBlock
    {
        public ChangePlayerAvatarBlock() : base()
        {
        }
        protected override void SetSelectedAvatar(int num)
        {
            // Ignores num and selects 11, the same value CreateControls uses for avatar URLs
            // containing http.
            SelectedAvatar = 11;
        }
        /// <summary>
        /// num is concatenated into the resource path and then unboxed to int, so it must be a
        /// boxed int; any other type throws InvalidCastException after the texture has been loaded.
        /// </summary>
        public void AvatarClick(object num)
        {
            _newAvatarUrl = "GUI/Avatars/avatar_" + num;
            MainAvatar = Resources.Load<Texture2D>(_newAvatarUrl);
            SelectedAvatar = (int)num;
        }
        protected override void CreateControls()
        {
            base.CreateControls();

            DictionaryInfo.Item itemType = DataHelper.GetItemInfo(ItemType.AvatarChange, false);
            ItemData data = DataHelper.GetUserItem(ItemType.AvatarChange);
            SetImage(ImageProperty, itemType.IconURL, false);
            // A missing user item counts as zero, which leaves hasItem false.
            long count = data != null ? data.Count : 0L;
            hasItem = count > 0L;
            Count = Language.Items_Store_Dialog.PlayerHas2 + " x" + Helper.FormatNumberWithSeparator((double)count, ",", false);
            Price = itemType.RealMoney;
            // Wraps the description in NGUI color tags with the item name nested in a second
            // color; each [-] closes one tag.
            ChangeAvatarItemDescription = "[dca563]" + string.Format(Language.Stronghold_Dialog.WithHelpOfItemNYouAtAnyMomentCanChangeYourIcon, "[ffe49c]" + (string)Language.Items.Name[itemType.Id] + "[-]") + "[-]";
            // Old and new URLs both start from the user's current avatar.
            _oldAvatarUrl = _newAvatarUrl = CoreBase.Game.User.Avatar;
            Helper.LoadUserAvatar(_newAvatarUrl, MainAvatarProperty);
            // A URL containing http maps to 11; otherwise the text after the first underscore is
            // parsed, so GUI/Avatars/avatar_7 gives 7, and a name without an underscore or with a
            // non-numeric suffix throws.
            SelectedAvatar = _oldAvatarUrl.IndexOf("http") >= 0 ? 11 : int.Parse(_oldAvatarUrl.Split('_')[1]);
            LoadAvatars();
            SelectAvatarLabel = Language.AcquaintanceWithPlayer_Dialog.Icon;
            FbAvaText = Language.AcquaintanceWithPlayer_Dialog.PhotoFromFacebook;
            BuyAndUseButtonText = Language.Common.BuyAndApply;
            UseButtonText = Language.Common.Apply;
            if (!string.IsNullOrEmpty(CoreBase.Game.FacebookManager.UserAvatarURL) && CoreBase.Game.SocialManager.IsFacebookLinked)
            {
                FBConnected = true;
                Helper.LoadUserAvatar(CoreBase.Game.FacebookManager.UserAvatarURL, AvatarFbProperty);
            }
        }

        /// <summary>
        /// Loads the built-in textures avatar_1 to avatar_10 from Resources into the ten avatar
        /// properties.
        /// </summary>
        private void LoadAvatars()
        {
            Avatar1 = Resources.Load<Texture2D>("GUI/Avatars/avatar_1");
            Avatar2 = Resources.Load<Texture2D>("GUI/Avatars/avatar_2");
            Avatar3 = Resources.Load<Texture2D>("GUI/Avatars/avatar_3");
            Avatar4 = Resources.Load<Texture2D>("GUI/Avatars/avatar_4");
            Avatar5 = Resources.Load<Texture2D>("GUI/Avatars/avatar_5");
            Avatar6 = Resources.Load<Texture2D>("GUI/Avatars/avatar_6");
            Avatar7 = Resources.Load<Texture2D>("GUI/Avatars/avatar_7");
            Avatar8 = Resources.Load<Texture2D>("GUI/Avatars/avatar_8");
            Avatar9 = Resources.Load<Texture2D>("GUI/Avatars/avatar_9");
            Avatar10 = Resources.Load<Texture2D>("GUI/Avatars/avatar_10");
        }
    }
}

/// <summary>
/// Declared outside the namespace; both prefab paths name the same prefab, and the color strings
/// are the same tags used in the avatar item description.
/// </summary>
public class ChangePlayerNameBlockConst
{
    public const string LoggedInPrefabPath = "ChangePlayerName/ChangePlayerName";
    public const string NotLoggedInPrefabPath = "ChangePlayerName/ChangePlayerName";
    public const string RenameColor = "[dca563]";
    public const string NamePrefix = "[ffe49c]";
    public const string NameSuffix = "[-]";
}
