/*
 * Base dialog showing a blacklisted player or a saved contact. It has a caption chosen by type, a
 * user info block, a comment block with the stored description, and spacing. Subclasses must
 * supply AddSpacing and may override the top and bottom spacing. After the layout is built, the
 * dialog asks the blacklist or contacts manager for full user data, and the callback updates the
 * info block.
 */
using Data;
using static Language;

public abstract class UserInfoDialog : CompactDialog
{
	protected UserInfoDialog() : base ("EmptyDialogWithShading")
	{
	}

	/// <summary>
	/// Default bottom gap of 25 units; subclasses can override it.
	/// </summary>
	protected virtual void AddBottomSpacing(DynamicControl bg)
	{
		AddCompactControl(bg.AddChild<VBottomBorderSpacingControl>(new VBottomBorderSpacingControl(25)));
	}

	protected override void CreateControls()
	{
		base.CreateControls();

		// The "user" key holds a blacklisted player or a contact, as the dialog type says; only
		// that one is read.
		_type = Data.Get<UserInfoDialogType>("type");
		var isBlacklistControl = _type == UserInfoDialogType.Blacklist;
		var blacklistUser = isBlacklistControl ? Data.Get<BlacklistUserData>("user") : null;
		var contact = isBlacklistControl ? null : Data.Get<ContactData>("user");
		// The record picked for the dialog type must be present, because its fields are read
		// without a null check.
		var userId = isBlacklistControl ? blacklistUser.Id : contact.Id;
		var userName = isBlacklistControl ? blacklistUser.Name : contact.Name;
		var description = isBlacklistControl ? blacklistUser.Description : contact.Description;

		AddCompactControl(AddChild<DialogCaptionControl>(
			new DialogCaptionControl(_type == UserInfoDialogType.Blacklist ? Blacklist_Dialog.PlayerIsBlocked : Mail_Dialog.SavedContact)));
		var bg = AddChild<ModalBackground>(new ModalBackground());
		AddBackgroundTopSpacing(bg);
		// Built from the stored id and name first, so it has content before the server data
		// arrives.
		_infoControl = IoCSetup.Resolve<UserInfoControl>(userId, userName);
		AddCompactControl(bg.AddChild<UserInfoControl>(_infoControl));
		AddSpacing(bg);
		AddCompactControl(bg.AddChild<BlacklistUserCommentControl>(new BlacklistUserCommentControl(userId, description)));
		AddBottomSpacing(bg);

		// The request comes after _infoControl is assigned, since UserInfoRecieved writes into it.
		if(_type == UserInfoDialogType.Blacklist)
		{
			CoreBase.Game.BlacklistManager.GetUserInfo(userId, UserInfoRecieved);
		}
		else
		{
			CoreBase.Game.ContactsManager.GetUserInfo(userId, UserInfoRecieved);
		}
	}

	private void UserInfoRecieved(UserData obj)
	{
		_infoControl.UpdateData(obj);
	}

	/// <summary>
	/// The one step every subclass must provide: the gap between the info block and the comment
	/// block.
	/// </summary>
	protected abstract void AddSpacing(DynamicControl layout);

	protected virtual void AddBackgroundTopSpacing(DynamicControl bg)
	{
		AddCompactControl(bg.AddChild<VBorderSpacingControl>(new VBorderSpacingControl(11)));
	}

	private UserInfoControl _infoControl;
	private UserInfoDialogType _type;
}
