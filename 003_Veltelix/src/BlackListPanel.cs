using System.Collections.Generic;
using Braredex.Vikings.Server.API;
using Data;

/// <summary>
/// The player's contacts and blacklist, a tab each: the rows of the list, then the bottom button
/// that deletes the marked contacts or unblocks the marked players.
/// </summary>
public class BlackListPanel : CaptionPanel
{
	private TabControl _tabs;
	private Scroll _contacts;
	private Scroll _blacklist;

	protected override void CreateControls()
	{
		base.CreateControls();
		Caption = Language.Menu_Dialog.Blacklist;

		_tabs = AddChild(new TabControl());
		_contacts = AddList(Language.Menu_Dialog.InContact, IoCSetup.Resolve<ContactsBottomControl>(), DeleteContactsClick);
		_blacklist = AddList(Language.Menu_Dialog.Blacklist, IoCSetup.Resolve<BlackListBottomControl>(), UnblockClick);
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

	private Scroll AddList(string caption, BlackListBottomControl bottom, EmptyHandler action)
	{
		var content = new DynamicControl("EmptyControl");
		var tab = _tabs.AddTab(content, TabButtonIcons.Player);
		tab.Text = caption;
		var list = content.AddChild(new Scroll());
		content.AddChild(bottom);
		bottom.ActionClicked += action;
		return list;
	}

	private void FillLists()
	{
		_contacts.CleanChilds();
		foreach (ContactData contact in CoreBase.Game.User.Contacts.Values)
		{
			_contacts.AddChild(new ContactsItem(contact));
		}
		_blacklist.CleanChilds();
		foreach (BlacklistUserData user in CoreBase.Game.User.BlacklistUsers.Values)
		{
			_blacklist.AddChild(new BlackListItemControl(null) { User = user });
		}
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
