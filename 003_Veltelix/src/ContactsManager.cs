/*
 * Mirrors server contact updates into User.Contacts and fetches single user profiles one at a
 * time. GetUserInfo answers from a cache or stores the callback and asks the server.
 * UserInfoHandler caches the reply and invokes that callback, and WaitingHandler clears the
 * pending callback when a load fails.
 */
using System;
using System.Collections.Generic;
using Data;
using Braredex.Vikings.Server.API;

public class ContactsManager : BaseManager
{
	/// <summary>
	/// A non-null value marks a lookup as pending, which allows only one at a time.
	/// </summary>
	private Action<UserData> _callbackAction;

	/// <summary>
	/// Replies are added here and never removed.
	/// </summary>
	private Dictionary<int, UserData> _cachedUsers = new Dictionary<int, UserData>();

	public ContactsManager()
	{
		CoreBase.Server.Contacts.ContactsChanged += ContactsChangedHandler;
		CoreBase.Server.Contacts.ContactInfo += UserInfoHandler;
		Server.BasePlugin.Waiting += WaitingHandler;
	}

	/// <summary>
	/// A lookup the server refuses (an unknown id) is no longer pending, so the next one may go.
	/// </summary>
	private void WaitingHandler(string command, CommandWaitingType type, int errorCode)
	{
		if (command == Server.ContactPlugin.CONTACT_LOAD && type == CommandWaitingType.Exception)
			_callbackAction = null;
	}

	public event UpdateHandler<List<int>> ContactsChanged;

	private void ContactsChangedHandler(UpdateTypes type, ContactEventData data)
	{
		var list = new List<int>();
		foreach (var contact in data.List)
		{
			switch (type)
			{
				case UpdateTypes.Add:
					User.Contacts[contact.Id] = contact;
					break;
				case UpdateTypes.Update:
					if (User.Contacts.ContainsKey(contact.Id))
						User.Contacts[contact.Id].Update(contact);
					break;
				case UpdateTypes.Remove:
					if (User.Contacts.ContainsKey(contact.Id))
						User.Contacts.Remove(contact.Id);
					break;
			}

			// The id is reported even when an update or remove found no stored contact.
			list.Add(contact.Id);
		}

		if (ContactsChanged != null)
			ContactsChanged(type, list);
	}

	private void UserInfoHandler(UserData data)
	{
		// Боже упаси от того что б человек внетри мог делать спам
		_cachedUsers.Add(data.Id, data);
		if (_callbackAction != null) _callbackAction(data);
		_callbackAction = null;
	}

	public void GetUserInfo(int uid, Action<UserData> callback)
	{
		// The pending check comes before the cache check, so even a cached uid throws while
		// another lookup is outstanding.
		if (_callbackAction != null) throw new Exception("Userinfo command was already send!");

		if (_cachedUsers.ContainsKey(uid))
		{
			callback(_cachedUsers[uid]);
			return;
		}

		_callbackAction = callback;
		CoreBase.Server.Contacts.LoadContact(uid);
	}
}
