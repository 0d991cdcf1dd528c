/*
 * Drives the name-and-avatar view shown once a Facebook login has succeeded. Besides the ten
 * built-in avatars, it offers the Facebook photo and lets the Facebook name be copied into the
 * name field. CreateControls reads the item counts, labels and stored avatar, plus the Facebook
 * name and photo while FB.IsLoggedIn is true. A click on a thumbnail or on the photo changes only
 * the new URL, the preview and the selection index. SaveBtnClick then checks the input and sends
 * only the name or avatar that differs from what was stored. No events are subscribed here.
 */
using System;
using System.Reflection;
using EZData;
using Data;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;
using Server;

class MeetPlayerFBLoggedInBlock : DynamicControl
{
	public MeetPlayerFBLoggedInBlock() : base("MeetPlayer/MeetPlayerWithFacebok")
	{
	}

	private readonly Property<string> _privatePlayerNameLabelProperty = new Property<string>();
	public Property<string> PlayerNameLabelProperty
	{
		get { return this._privatePlayerNameLabelProperty; }
	}

	public string PlayerNameLabel
	{
		get { return this.PlayerNameLabelProperty.GetValue(); }
		set { this.PlayerNameLabelProperty.SetValue(value); }
	}

	private readonly Property<string> _privatePlayerNameInputProperty = new Property<string>();
	public Property<string> PlayerNameInputProperty
	{
		get { return this._privatePlayerNameInputProperty; }
	}

	public string PlayerNameInput
	{
		get { return this.PlayerNameInputProperty.GetValue(); }
		set { this.PlayerNameInputProperty.SetValue(value); }
	}

	private readonly Property<string> _privateSelectAvatarLabelProperty = new Property<string>();
	public Property<string> SelectAvatarLabelProperty
	{
		get { return this._privateSelectAvatarLabelProperty; }
	}

	public string SelectAvatarLabel
	{
		get { return this.SelectAvatarLabelProperty.GetValue(); }
		set { this.SelectAvatarLabelProperty.SetValue(value); }
	}

	private readonly Property<string> _privateSaveBtnLabelProperty = new Property<string>();
	public Property<string> SaveBtnLabelProperty
	{
		get { return this._privateSaveBtnLabelProperty; }
	}

	public string SaveBtnLabel
	{
		get { return this.SaveBtnLabelProperty.GetValue(); }
		set { this.SaveBtnLabelProperty.SetValue(value); }
	}

	/// <summary>
	/// LoadAvatars fills Avatar1 to Avatar10 by finding them by name through reflection; a rename
	/// leaves a thumbnail empty with no compile error.
	/// </summary>
	private readonly Property<UnityEngine.Texture2D> _privateAvatar1Property = new Property<UnityEngine.Texture2D>();
	public Property<UnityEngine.Texture2D> Avatar1Property
	{
		get { return this._privateAvatar1Property; }
	}

	public UnityEngine.Texture2D Avatar1
	{
		get { return this.Avatar1Property.GetValue(); }
		set { this.Avatar1Property.SetValue(value); }
	}

	private readonly Property<UnityEngine.Texture2D> _privateAvatar2Property = new Property<UnityEngine.Texture2D>();
	public Property<UnityEngine.Texture2D> Avatar2Property
	{
		get { return this._privateAvatar2Property; }
	}

	public UnityEngine.Texture2D Avatar2
	{
		get { return this.Avatar2Property.GetValue(); }
		set { this.Avatar2Property.SetValue(value); }
	}

	private readonly Property<UnityEngine.Texture2D> _privateAvatar3Property = new Property<UnityEngine.Texture2D>();
	public Property<UnityEngine.Texture2D> Avatar3Property
	{
		get { return this._privateAvatar3Property; }
	}

	public UnityEngine.Texture2D Avatar3
	{
		get { return this.Avatar3Property.GetValue(); }
		set { this.Avatar3Property.SetValue(value); }
	}

	private readonly Property<UnityEngine.Texture2D> _privateAvatar4Property = new Property<UnityEngine.Texture2D>();
	public Property<UnityEngine.Texture2D> Avatar4Property
	{
		get { return this._privateAvatar4Property; }
	}

	public UnityEngine.Texture2D Avatar4
	{
		get { return this.Avatar4Property.GetValue(); }
		set { this.Avatar4Property.SetValue(value); }
	}

	private readonly Property<UnityEngine.Texture2D> _privateAvatar5Property = new Property<UnityEngine.Texture2D>();
	public Property<UnityEngine.Texture2D> Avatar5Property
	{
		get { return this._privateAvatar5Property; }
	}

	public UnityEngine.Texture2D Avatar5
	{
		get { return this.Avatar5Property.GetValue(); }
		set { this.Avatar5Property.SetValue(value); }
	}

	private readonly Property<UnityEngine.Texture2D> _privateAvatar6Property = new Property<UnityEngine.Texture2D>();
	public Property<UnityEngine.Texture2D> Avatar6Property
	{
		get { return this._privateAvatar6Property; }
	}

	public UnityEngine.Texture2D Avatar6
	{
		get { return this.Avatar6Property.GetValue(); }
		set { this.Avatar6Property.SetValue(value); }
	}

	private readonly Property<UnityEngine.Texture2D> _privateAvatar7Property = new Property<UnityEngine.Texture2D>();
	public Property<UnityEngine.Texture2D> Avatar7Property
	{
		get { return this._privateAvatar7Property; }
	}

	public UnityEngine.Texture2D Avatar7
	{
		get { return this.Avatar7Property.GetValue(); }
		set { this.Avatar7Property.SetValue(value); }
	}

	private readonly Property<UnityEngine.Texture2D> _privateAvatar8Property = new Property<UnityEngine.Texture2D>();
	public Property<UnityEngine.Texture2D> Avatar8Property
	{
		get { return this._privateAvatar8Property; }
	}

	public UnityEngine.Texture2D Avatar8
	{
		get { return this.Avatar8Property.GetValue(); }
		set { this.Avatar8Property.SetValue(value); }
	}

	private readonly Property<UnityEngine.Texture2D> _privateAvatar9Property = new Property<UnityEngine.Texture2D>();
	public Property<UnityEngine.Texture2D> Avatar9Property
	{
		get { return this._privateAvatar9Property; }
	}

	public UnityEngine.Texture2D Avatar9
	{
		get { return this.Avatar9Property.GetValue(); }
		set { this.Avatar9Property.SetValue(value); }
	}

	private readonly Property<UnityEngine.Texture2D> _privateAvatar10Property = new Property<UnityEngine.Texture2D>();
	public Property<UnityEngine.Texture2D> Avatar10Property
	{
		get { return this._privateAvatar10Property; }
	}

	public UnityEngine.Texture2D Avatar10
	{
		get { return this.Avatar10Property.GetValue(); }
		set { this.Avatar10Property.SetValue(value); }
	}

	private readonly Property<UnityEngine.Texture2D> _privateMainAvatarProperty = new Property<UnityEngine.Texture2D>();
	public Property<UnityEngine.Texture2D> MainAvatarProperty
	{
		get { return this._privateMainAvatarProperty; }
	}

	public UnityEngine.Texture2D MainAvatar
	{
		get { return this.MainAvatarProperty.GetValue(); }
		set { this.MainAvatarProperty.SetValue(value); }
	}

	/// <summary>
	/// AvatarFb holds the Facebook photo. It stays null until CreateControls loads it during a
	/// login, and FbAvatarClick does nothing while it is null.
	/// </summary>
	private readonly Property<UnityEngine.Texture2D> _privateAvatarFbProperty = new Property<UnityEngine.Texture2D>();
	public Property<UnityEngine.Texture2D> AvatarFbProperty
	{
		get { return this._privateAvatarFbProperty; }
	}

	public UnityEngine.Texture2D AvatarFb
	{
		get { return this.AvatarFbProperty.GetValue(); }
		set { this.AvatarFbProperty.SetValue(value); }
	}

	private readonly Property<string> _privateCopyBtnLabelProperty = new Property<string>();
	public Property<string> CopyBtnLabelProperty
	{
		get { return this._privateCopyBtnLabelProperty; }
	}

	public string CopyBtnLabel
	{
		get { return this.CopyBtnLabelProperty.GetValue(); }
		set { this.CopyBtnLabelProperty.SetValue(value); }
	}

	private readonly Property<string> _privateFacebookInfoLabelProperty = new Property<string>();
	public Property<string> FacebookInfoLabelProperty
	{
		get { return this._privateFacebookInfoLabelProperty; }
	}

	public string FacebookInfoLabel
	{
		get { return this.FacebookInfoLabelProperty.GetValue(); }
		set { this.FacebookInfoLabelProperty.SetValue(value); }
	}

	private readonly Property<string> _privateFbAvaTextProperty = new Property<string>();
	public Property<string> FbAvaTextProperty
	{
		get { return this._privateFbAvaTextProperty; }
	}

	public string FbAvaText
	{
		get { return this.FbAvaTextProperty.GetValue(); }
		set { this.FbAvaTextProperty.SetValue(value); }
	}

	/// <summary>
	/// PlayerFBName is the Facebook user name, set only when logged in; CopyBtnClick copies it into
	/// the name field.
	/// </summary>
	private readonly Property<string> _privatePlayerFBNameLabelProperty = new Property<string>();
	public Property<string> PlayerFBNameLabelProperty
	{
		get { return this._privatePlayerFBNameLabelProperty; }
	}

	public string PlayerFBNameLabel
	{
		get { return this.PlayerFBNameLabelProperty.GetValue(); }
		set { this.PlayerFBNameLabelProperty.SetValue(value); }
	}

	private readonly Property<string> _privatePlayerFBNameProperty = new Property<string>();
	public Property<string> PlayerFBNameProperty
	{
		get { return this._privatePlayerFBNameProperty; }
	}

	public string PlayerFBName
	{
		get { return this.PlayerFBNameProperty.GetValue(); }
		set { this.PlayerFBNameProperty.SetValue(value); }
	}

	/// <summary>
	/// SelectedAvatar is 1 to 10 for a built-in thumbnail, and 11 for the Facebook photo or any
	/// stored avatar that is a web address.
	/// </summary>
	private readonly Property<int> _privateSelectedAvatarProperty = new Property<int>();
	public Property<int> SelectedAvatarProperty
	{
		get { return this._privateSelectedAvatarProperty; }
	}

	public int SelectedAvatar
	{
		get { return this.SelectedAvatarProperty.GetValue(); }
		set { this.SelectedAvatarProperty.SetValue(value); }
	}

	/// <summary>
	/// The old URL is the avatar at build time. The new URL starts equal to it and changes on
	/// either kind of avatar click; SaveBtnClick compares the two.
	/// </summary>
	private string _newAvatarUrl;
	private string _oldAvatarUrl;
	private long _itemNameCount;
	private long _itemAvatarCount;

	/// <summary>
	/// Runs the same checks in the same order as the other view: empty name, no name-change item,
	/// no avatar-change item, each showing an alert that returns through PanelManager.Back. Both
	/// items are required whatever changed, and nothing happens while BasePlugin.IsWaitCommand is
	/// true.
	/// </summary>
	public void SaveBtnClick()
	{
		string name = Helper.stripMultipleSpaces(PlayerNameInput.Trim());
		if (string.IsNullOrEmpty(name))
		{
			PanelManager.OpenAlertDialog(Language.Message.Attention, Language.Message.YouHaveToEnterNewNameOfPlayer,
				PanelManager.Back, Language.Common.Close);
		}
		else if (_itemNameCount == 0)
		{
			PanelManager.OpenAlertDialog(Language.Message.Attention, Language.Message.ImpossibleToPerformActionMissingRequiredItem, PanelManager.Back, Language.Common.Close);
		}
		else if (_itemAvatarCount == 0)
		{
			PanelManager.OpenAlertDialog(Language.Message.Attention, Language.Message.ImpossibleToPerformActionMissingRequiredItem, PanelManager.Back, Language.Common.Close);
		}
		else if (!BasePlugin.IsWaitCommand)
		{
			// Both sides are trimmed before comparing, so only a real rename is sent.
			if (!CoreBase.Game.User.Name.Trim().Equals(name))
			{
				CoreBase.Server.User.ChangeName(name);
			}
			if (!this._newAvatarUrl.Equals(this._oldAvatarUrl))
			{
				CoreBase.Game.UserManager.ChangeAvatar(_newAvatarUrl);
			}
			PanelManager.Back();
		}
	}

	/// <summary>
	/// num must be a boxed int or the cast throws; the path uses the same GetAvatarPath(num, 0)
	/// call as the thumbnails, so the preview matches.
	/// </summary>
	public void AvatarClick(object num)
	{
		this._newAvatarUrl = UserManager.GetAvatarPath((int)num, 0);
		this.MainAvatar = Resources.Load<Texture2D>(this._newAvatarUrl);
		this.SelectedAvatar = (int)num;
	}

	/// <summary>
	/// Needs an active login and an already loaded photo. The preview loads from the Facebook URL,
	/// and that URL becomes the new avatar, so Save passes it to ChangeAvatar. The value 11 marks
	/// the photo as selected, one past the ten thumbnails.
	/// </summary>
	public void FbAvatarClick()
	{
		if (Facebook.Unity.FB.IsLoggedIn && AvatarFb != null)
		{
			Helper.LoadUserAvatar(CoreBase.Game.FacebookManager.UserAvatarURL, MainAvatarProperty);
			this._newAvatarUrl = CoreBase.Game.FacebookManager.UserAvatarURL;
			this.SelectedAvatar = 11;
		}
	}

	/// <summary>
	/// Overwrites whatever was typed; the copied name still goes through the trimming and checks in
	/// SaveBtnClick.
	/// </summary>
	public void CopyBtnClick()
	{
		PlayerNameInput = PlayerFBName;
	}

	private void UserAvatarLoadedHandler()
	{
		Helper.LoadUserAvatar(CoreBase.Game.FacebookManager.UserAvatarURL, AvatarFbProperty);
	}

	/// <summary>
	/// Must run before any click handler, since SaveBtnClick compares and checks the URLs and
	/// counts set here.
	/// </summary>
	protected override void CreateControls()
	{
		base.CreateControls();
		ItemData userItem = DataHelper.GetUserItem(ItemType.PlayerNameChange);
		// A user without the item gets 0, which later blocks saving.
		this._itemNameCount = userItem != null ? userItem.Count : 0;
		ItemData itemAvatarCount = DataHelper.GetUserItem(ItemType.AvatarChange);
		this._itemAvatarCount = itemAvatarCount != null ? itemAvatarCount.Count : 0;
		PlayerNameLabel = Language.AcquaintanceWithPlayer_Dialog.Name;
		SelectAvatarLabel = Language.AcquaintanceWithPlayer_Dialog.Icon;
		FacebookInfoLabel = Language.AcquaintanceWithPlayer_Dialog.YouSuccessfullyLoggedInFacebookAndActivatedFacebookConnectOpportunities;
		FbAvaText = Language.AcquaintanceWithPlayer_Dialog.PhotoFromFacebook;
		PlayerFBNameLabel = Language.AcquaintanceWithPlayer_Dialog.NameOnFacebook;
		CopyBtnLabel = Language.Common.Copy;
		SaveBtnLabel = Language.Common.Save;
		PlayerNameInput = CoreBase.Game.User.Name;
		if (Facebook.Unity.FB.IsLoggedIn)
		{
			PlayerFBName = CoreBase.Game.FacebookManager.UserName;
		}
		this._oldAvatarUrl = this._newAvatarUrl = CoreBase.Game.User.Avatar;
		Helper.LoadUserAvatar(this._newAvatarUrl, MainAvatarProperty);
		// A stored avatar containing "http" is taken as the Facebook photo and selects 11.
		// Otherwise the value is split on '_' and the second piece is parsed, so a second piece of
		// "7" selects Avatar7; int.Parse throws if that piece is missing or not a number.
		this.SelectedAvatar = _oldAvatarUrl.IndexOf("http") >= 0 ? 11 : int.Parse(_oldAvatarUrl.Split(new[] { '_' })[1]);
		LoadAvatars();
		// The Facebook photo loads last and only during a login; otherwise AvatarFb stays null and
		// FbAvatarClick has no effect.
		if (Facebook.Unity.FB.IsLoggedIn)
		{
			Helper.LoadUserAvatar(CoreBase.Game.FacebookManager.UserAvatarURL, AvatarFbProperty);
		}
	}

	/// <summary>
	/// Loads thumbnail i from Resources at GetAvatarPath(i, 0) into the public property "Avatar"
	/// plus i, and skips any index without such a property.
	/// </summary>
	void LoadAvatars()
	{
		Type type = this.GetType();
		for (int i = 1; i <= 10; i++)
		{
			PropertyInfo avatar = type.GetProperty("Avatar" + i);
			if (avatar != null)
			{
				Texture2D receiveAvatar = Resources.Load<Texture2D>(UserManager.GetAvatarPath(i, 0));
				avatar.SetValue(this, receiveAvatar, null);
			}
		}
	}
}
