/*
 * Presents one contact as a list row whose id, name, description and photo come from the wrapped
 * contact; the more button opens that contact's info dialog.
 */
using UnityEngine;

public class ContactsItem : BlackListItemControl
{
	private Transform _content;

	private bool _firstTimeContentVisible = true;

	public Data.ContactData Contact { get; private set; }

	public override int UserId
	{
		get
		{
			return Contact.Id;
		}
	}

	protected override string DataUserName
	{
		get
		{
			return Contact.Name;
		}
	}

	protected override string DataUserDescription
	{
		get
		{
			return Contact.Description;
		}
	}

	protected override string DataUserPhoto
	{
		get
		{
			return Contact.PhotoUrl;
		}
	}

	public ContactsItem(Data.ContactData contact)
		: base(null)
	{
		IsFlexibleWidth = true;
		Contact = contact;
	}

	public override void MoreBtnClick()
	{
		PanelManager.OpenUserInfoDialog(Contact);
	}

	public void SetContentVisible(bool visible)
	{
		// Does nothing before the row's instance exists.
		if (!Instance)
		{
			return;
		}
		if (!_content)
		{
			_content = Find("Content");
		}
		if ((bool)_content)
		{
			_content.gameObject.SetActive(visible);
			// Only the first visible call loads images, because SetImages clears the flag; an
			// override that skips base keeps reloading.
			if (visible && _firstTimeContentVisible)
			{
				SetImages();
			}
		}
	}

	protected virtual void SetImages()
	{
		_firstTimeContentVisible = false;
	}
}
