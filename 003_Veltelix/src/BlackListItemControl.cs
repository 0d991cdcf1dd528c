using EZData;
using UnityEngine;

/// <summary>
/// One row of the blacklist (or, through ContactsItem, of the contacts): the player's name, note
/// and picture, a mark for the bottom action and a button for the player's details.
/// </summary>
public class BlackListItemControl : DynamicControl
{
	private readonly Property<string> _privateUserNameProperty = new Property<string>();
	private readonly Property<string> _privateDescriptionProperty = new Property<string>();
	private readonly Property<Texture2D> _privatePhotoProperty = new Property<Texture2D>();
	private readonly Property<bool> _privateCheckedProperty = new Property<bool>();

	/// <summary>
	/// The blacklisted player the row shows; ContactsItem shows a contact instead.
	/// </summary>
	public Data.BlacklistUserData User { get; set; }

	public BlackListItemControl(string prefabName) : base(string.IsNullOrEmpty(prefabName) ? "BlackListPannel/BlackListItem" : prefabName)
	{
	}

	public Property<string> UserNameProperty { get { return _privateUserNameProperty; } }

	public string UserName
	{
		get { return UserNameProperty.GetValue(); }
		set { UserNameProperty.SetValue(value); }
	}

	public Property<string> DescriptionProperty { get { return _privateDescriptionProperty; } }

	public string Description
	{
		get { return DescriptionProperty.GetValue(); }
		set { DescriptionProperty.SetValue(value); }
	}

	public Property<Texture2D> PhotoProperty { get { return _privatePhotoProperty; } }

	public Property<bool> CheckedProperty { get { return _privateCheckedProperty; } }

	/// <summary>
	/// Marked rows are the ones the bottom control's action applies to.
	/// </summary>
	public bool Checked
	{
		get { return CheckedProperty.GetValue(); }
		set { CheckedProperty.SetValue(value); }
	}

	public virtual int UserId
	{
		get { return User.Id; }
	}

	protected virtual string DataUserName
	{
		get { return User.Name; }
	}

	protected virtual string DataUserDescription
	{
		get { return User.Description; }
	}

	protected virtual string DataUserPhoto
	{
		get { return User.Photo; }
	}

	protected override void UpdateControls()
	{
		base.UpdateControls();
		UserName = DataUserName;
		Description = DataUserDescription;
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		if (!string.IsNullOrEmpty(DataUserPhoto))
		{
			SetImage(PhotoProperty, DataUserPhoto);
		}
	}

	public void CheckClick()
	{
		Checked = !Checked;
	}

	public virtual void MoreBtnClick()
	{
		PanelManager.OpenUserInfoDialog(User);
	}
}
