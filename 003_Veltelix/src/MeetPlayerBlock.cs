/*
 * Drives a view where the player changes their name, picks one of ten built-in avatars, or starts
 * a Facebook login. CreateControls fills the bound labels, reads how many name-change and
 * avatar-change items the user holds, and stores the current avatar as both the old and the new
 * URL. AvatarClick then changes only the new URL, the preview and the selection. SaveBtnClick
 * checks the trimmed name and both item counts, then sends only what differs from the stored
 * values. FacebookConnectClick starts a login and subscribes handlers that detach themselves; once
 * the user name has loaded, this view is replaced by the Facebook variant.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using EZData;
using Data;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;
using Server;

class MeetPlayerBlock : DynamicControl
{
	public MeetPlayerBlock() : base("MeetPlayer/MeetPlayer")
	{
	}

	/// <summary>
	/// Every bindable value follows one pattern: a private readonly Property&lt;T&gt; created with
	/// the object, a getter that returns that same instance for the view to bind to, and a plain
	/// property that reads and writes through GetValue and SetValue, so assignments in code reach
	/// the bound view.
	/// </summary>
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

	private readonly Property<string> _privatePrizeProperty = new Property<string>();
	public Property<string> PrizeProperty
	{
		get { return this._privatePrizeProperty; }
	}

	public string Prize
	{
		get { return this.PrizeProperty.GetValue(); }
		set { this.PrizeProperty.SetValue(value); }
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

	private readonly Property<string> _privateDetailsBtnLabelProperty = new Property<string>();
	public Property<string> DetailsBtnLabelProperty
	{
		get { return this._privateDetailsBtnLabelProperty; }
	}

	public string DetailsBtnLabel
	{
		get { return this.DetailsBtnLabelProperty.GetValue(); }
		set { this.DetailsBtnLabelProperty.SetValue(value); }
	}

	/// <summary>
	/// LoadAvatars finds Avatar1 through Avatar10 through reflection, by the name "Avatar" plus a
	/// number from 1 to 10. A renamed property is simply left unfilled, with no compile error.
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
	/// SelectedAvatar is 1 to 10 for a built-in thumbnail and 0 when the stored avatar is a web
	/// address, as worked out in CreateControls.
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
	/// _oldAvatarUrl keeps the avatar the user had when the view was built. _newAvatarUrl starts
	/// equal to it and changes only in AvatarClick, so SaveBtnClick calls ChangeAvatar only after a
	/// different choice.
	/// </summary>
	private string _newAvatarUrl;
	private string _oldAvatarUrl;
	/// <summary>
	/// CreateControls reads these counts once and sets 0 when the user has no such item; they are
	/// not refreshed while the view is open.
	/// </summary>
	private long _itemNameCount;
	private long _itemAvatarCount;

	/// <summary>
	/// Checks run in a fixed order, and the first failure shows an alert whose callback is
	/// PanelManager.Back: empty name, then no name-change item, then no avatar-change item. Both
	/// counts must be non-zero even if only one thing changed, and nothing happens at all while
	/// BasePlugin.IsWaitCommand is true.
	/// </summary>
	public void SaveBtnClick()
	{
		// Trims the input and passes it through Helper.stripMultipleSpaces; a name made only of
		// spaces ends up empty and hits the first alert.
		string name = Helper.stripMultipleSpaces(PlayerNameInput.Trim());
		if (string.IsNullOrEmpty(name))
		{
			PanelManager.OpenAlertDialog(Language.Message.Attention, Language.Message.YouHaveToEnterNewNameOfPlayer,
				PanelManager.Back, Language.Common.Close);
		}
		else if(_itemNameCount == 0)
		{
			PanelManager.OpenAlertDialog(Language.Message.Attention, Language.Message.ImpossibleToPerformActionMissingRequiredItem, PanelManager.Back, Language.Common.Close);
		}
		else if (_itemAvatarCount == 0)
		{
			PanelManager.OpenAlertDialog(Language.Message.Attention, Language.Message.ImpossibleToPerformActionMissingRequiredItem, PanelManager.Back, Language.Common.Close);
		}
		else if(!BasePlugin.IsWaitCommand)
		{
			// The stored name is trimmed too before comparing, so " Erik " against "Erik" sends no
			// rename.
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
	/// num arrives as an object and is unboxed with (int), so it must be a boxed int; anything else
	/// throws InvalidCastException. The path comes from UserManager.GetAvatarPath with 0 as the
	/// second argument, the same call LoadAvatars makes for thumbnail i, so the preview matches the
	/// clicked thumbnail.
	/// </summary>
	public void AvatarClick(object num)
	{
		this._newAvatarUrl = UserManager.GetAvatarPath((int)num, 0);
		this.MainAvatar = Resources.Load<Texture2D>(_newAvatarUrl);
		this.SelectedAvatar = (int)num;
	}

	/// <summary>
	/// Removes the user-name handler so the view is not called back by a late Facebook response
	/// after it is gone; the two login handlers remove themselves instead.
	/// </summary>
	public override void Clean()
	{
		base.Clean();
		CoreBase.Game.FacebookManager.UserNameLoaded -= SuccessUserNameLoadedHandler;
	}

	public void DetailsBtnClick()
	{
		PanelManager.OpenAlertDialog(Language.Message.Attention, Language.Message.RegistrationWithFacebookConnectWillBringYouExtra1000GoldAndAllowsToUseYourNameAndIconFromSocialNetwork, PanelManager.Back, Language.Common.Close);
	}

	/// <summary>
	/// Shows the waiting sign, starts the login and then subscribes. Each login outcome handler
	/// removes both login handlers, so neither stays attached after either result; the user-name
	/// handler removes itself when it runs.
	/// </summary>
	public void FacebookConnectClick()
	{
		Ngui.gui.Waiting.SignVisible = true;
		CoreBase.Game.FacebookManager.Login();
		CoreBase.Game.FacebookManager.UserNameLoaded += SuccessUserNameLoadedHandler;
		CoreBase.Game.FacebookManager.FbNotLoggedIn += UnsuccessLoginHandler;
		CoreBase.Game.FacebookManager.FbLoggedIn += SuccessLoginHandler;
	}

	/// <summary>
	/// Hides the waiting sign, then acts only while FB.IsLoggedIn is false. In that case it shows a
	/// warning, reports to Bugsnag (using "unknown error" in place of a null or empty message) and
	/// detaches both login handlers. If a login is active, the handlers stay attached.
	/// </summary>
	private void UnsuccessLoginHandler(Facebook.Unity.ILoginResult result)
	{
		Ngui.gui.Waiting.SignVisible = false;
		if (!Facebook.Unity.FB.IsLoggedIn)
		{
			string error = result.Error;
			if (error != null && error.Length > 40)
			{
				error = error.Substring(0, 40) + "\n" + error.Substring(40);
			}
			PanelManager.OpenAlertDialog(
				Language.Message.Attention,
				Language.Message.Warnings[100],
				PanelManager.Back, Language.Common.Close);

			Bugsnag.Notify(new System.Exception(string.IsNullOrEmpty(result.Error) ? "unknown error" : result.Error));

			CoreBase.Game.FacebookManager.FbLoggedIn -= SuccessLoginHandler;
			CoreBase.Game.FacebookManager.FbNotLoggedIn -= UnsuccessLoginHandler;
		}
	}

	private void SuccessLoginHandler()
	{
		CoreBase.Game.FacebookManager.FbLoggedIn -= SuccessLoginHandler;
		CoreBase.Game.FacebookManager.FbNotLoggedIn -= UnsuccessLoginHandler;
		Ngui.gui.Waiting.SignVisible = false;
	}

	/// <summary>
	/// Replaces this view: Back closes the current panel, and MeetPlayerFBLoggedInPanel opens with
	/// empty PanelData.
	/// </summary>
	private void SuccessUserNameLoadedHandler()
	{
		CoreBase.Game.FacebookManager.UserNameLoaded -= SuccessUserNameLoadedHandler;
		Ngui.gui.Waiting.SignVisible = false;
		PanelManager.Back();
		PanelManager.Instance.OpenPanel(typeof(MeetPlayerFBLoggedInPanel), new PanelData(), -1);
	}

	/// <summary>
	/// Sets the counts and URLs before any click handler runs, because SaveBtnClick and AvatarClick
	/// depend on them.
	/// </summary>
	protected override void CreateControls()
	{
		base.CreateControls();
		ItemData userItem = DataHelper.GetUserItem(ItemType.PlayerNameChange);
		this._itemNameCount = userItem != null ? userItem.Count : 0;
		ItemData itemAvatarCount = DataHelper.GetUserItem(ItemType.AvatarChange);
		this._itemAvatarCount = itemAvatarCount != null ? itemAvatarCount.Count : 0;
		PlayerNameLabel = Language.AcquaintanceWithPlayer_Dialog.Name;
		SelectAvatarLabel = Language.AcquaintanceWithPlayer_Dialog.Icon;
		FacebookInfoLabel = Language.AcquaintanceWithPlayer_Dialog.GetValuablePrizeAndOpportunityToUseYourPhotoInGameWithFacebookConnect;
		DetailsBtnLabel = Language.Stronghold_Dialog.Tab_Info;
		SaveBtnLabel = Language.Common.Save;
		// Prize shows the configured Facebook connect bonus with "+" in front, formatted with ","
		// as the separator.
		Prize = "+" + Helper.FormatNumberWithSeparator(CoreBase.Game.Dictionary.Commons[CommonConstants.FacebookConnectBonus].Value, ",");
		PlayerNameInput = CoreBase.Game.User.Name;
		this._oldAvatarUrl = this._newAvatarUrl = CoreBase.Game.User.Avatar;
		Helper.LoadUserAvatar(this._newAvatarUrl, MainAvatarProperty);
		// A value containing "http" is a web image and selects 0, which matches no thumbnail.
		// Otherwise the value is split on '_' and the second piece is parsed as the index, so a
		// second piece of "4" selects Avatar4. int.Parse throws if that piece is missing or not a
		// number.
		this.SelectedAvatar = _oldAvatarUrl.IndexOf("http") >= 0 ? 0 : int.Parse(_oldAvatarUrl.Split(new[] { '_' })[1]);
		LoadAvatars();
	}

	/// <summary>
	/// Loads thumbnail i from Resources at UserManager.GetAvatarPath(i, 0) and assigns it through
	/// the public property named "Avatar" plus i; any index with no such property is skipped.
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
