using System.Collections.Generic;
using Braredex.Vikings.Server.API;
using Data;

/// <summary>
/// The player's contacts and blacklist, a tab each: the search field, the rows of the list, then
/// the bottom button that deletes the marked contacts or unblocks the marked players. The search
/// keeps the rows whose name starts with its text; a player's id opens the dialog that adds him to
/// the tab's list.
/// </summary>
public class BlackListPanel : CaptionPanel
{
	private TabControl _tabs;
	private Scroll _contacts;
	private Scroll _blacklist;
	private SearchContactControl _contactsSearch;
	private SearchContactControl _blacklistSearch;
	private BlackListBottomControl _contactsBottom;
	private BlackListBottomControl _blacklistBottom;

	protected override void CreateControls()
	{
		base.CreateControls();
		Caption = Language.Menu_Dialog.Blacklist;

		_tabs = AddChild(new TabControl());
		_contactsSearch = new SearchContactControl(false);
		_contactsSearch.OnSearch += SearchContactClick;
		_contactsBottom = IoCSetup.Resolve<ContactsBottomControl>();
		_contacts = AddList(Language.Menu_Dialog.InContact, _contactsSearch, _contactsBottom, DeleteContactsClick);
		_blacklistSearch = new SearchContactControl(false);
		_blacklistSearch.OnSearch += SearchBlacklistClick;
		_blacklistBottom = IoCSetup.Resolve<BlackListBottomControl>();
		_blacklist = AddList(Language.Menu_Dialog.Blacklist, _blacklistSearch, _blacklistBottom, UnblockClick);
		FillLists();

		CoreBase.Game.ContactsManager.ContactsChanged += ContactsChangedHandler;
		CoreBase.Server.BlackList.BlacklistUpdateEvent += BlacklistUpdateHandler;
	}

	public override void Clean()
	{
		CoreBase.Game.ContactsManager.ContactsChanged -= ContactsChangedHandler;
		CoreBase.Server.BlackList.BlacklistUpdateEvent -= BlacklistUpdateHandler;
		base.Clean();
	}

	private Scroll AddList(string caption, SearchContactControl search, BlackListBottomControl bottom, EmptyHandler action)
	{
		var content = new DynamicControl("EmptyControl");
		var tab = _tabs.AddTab(content, TabButtonIcons.Player);
		tab.Text = caption;
		content.AddChild(search);
		var list = content.AddChild(new Scroll());
		content.AddChild(bottom);
		bottom.ActionClicked += action;
		return list;
	}

	private void FillLists()
	{
		_contacts.CleanChilds();
		foreach (ContactData contact in _contactsSearch.Apply(CoreBase.Game.User.Contacts.Values, true))
		{
			AddRow(_contacts, new ContactsItem(contact));
		}
		_blacklist.CleanChilds();
		foreach (BlacklistUserData user in _blacklistSearch.Apply(CoreBase.Game.User.BlacklistUsers.Values, true))
		{
			AddRow(_blacklist, new BlackListItemControl(null) { User = user });
		}
		_contacts.Update();
		_blacklist.Update();
		CheckedChangedHandler();
	}

	private void AddRow(Scroll list, BlackListItemControl row)
	{
		list.AddChild(row);
		row.CheckedProperty.OnChange += CheckedChangedHandler;
	}

	/// <summary>
	/// The bottom button acts only while a row of its list is marked.
	/// </summary>
	private void CheckedChangedHandler()
	{
		_contactsBottom.ActionEnabled = GetChecked(_contacts).Count > 0;
		_blacklistBottom.ActionEnabled = GetChecked(_blacklist).Count > 0;
	}

	private void SearchContactClick()
	{
		int userId;
		if (int.TryParse(_contactsSearch.SearchText, out userId))
		{
			_contactsSearch.SearchText = string.Empty;
			CoreBase.Game.ContactsManager.GetUserInfo(userId, PanelManager.OpenAddUserContactDialog);
		}
		else
			FillLists();
	}

	private void SearchBlacklistClick()
	{
		int userId;
		if (int.TryParse(_blacklistSearch.SearchText, out userId))
		{
			_blacklistSearch.SearchText = string.Empty;
			CoreBase.Game.BlacklistManager.GetUserInfo(userId, PanelManager.OpenAddBlacklistUserDialog);
		}
		else
			FillLists();
	}

	private static List<int> GetChecked(Scroll list)
	{
		var ids = new List<int>();
		foreach (var item in list.GetChilds<BlackListItemControl>())
		{
			if (item.Checked)
				ids.Add(item.UserId);
		}
		return ids;
	}

	private void DeleteContactsClick()
	{
		foreach (int id in GetChecked(_contacts))
		{
			CoreBase.Server.Contacts.RemoveContact(id);
		}
	}

	private void UnblockClick()
	{
		var ids = GetChecked(_blacklist);
		if (ids.Count > 0)
		{
			CoreBase.Server.BlackList.RemoveBlackusers(ids);
		}
	}

	private void ContactsChangedHandler(UpdateTypes type, List<int> ids)
	{
		FillLists();
	}

	private void BlacklistUpdateHandler(UpdateTypes type, BlacklistUserEventData data)
	{
		// The manager applies the change to the user's list first: it subscribed before the panel.
		FillLists();
	}
}
