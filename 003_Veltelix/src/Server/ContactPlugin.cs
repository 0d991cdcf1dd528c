/*
 * Relays the user's contact changes and contact info from the server and sends contact requests.
 * Add, update and remove events all feed the one ContactsChanged event and are told apart by the
 * UpdateTypes value, while cnt.nfo feeds ContactInfo. Each handler does nothing when its event has
 * no subscriber.
 */
using Data;

namespace Server
{
	/// <summary>
	/// Client connector for the user's contacts. The contact list events and the add, update and
	/// remove commands keep the names declared in UserPlugin.
	/// </summary>
	public class ContactPlugin : BasePlugin
	{
		#region Commands
		public const string CONTACT_INFO = "cnt.nfo";
		public const string CONTACT_LOAD = "act.cnl";
		#endregion


		#region Constructors
		public ContactPlugin(ServerController server)
		{
			// Three server names map to one event, with each handler supplying its own
			// UpdateTypes, so listeners need only one subscription.
			server.AddServerEventListener(UserPlugin.CONTACT_ADD, ContactAddHandler);
			server.AddServerEventListener(UserPlugin.CONTACT_UPDATE, ContactUpdateHandler);
			server.AddServerEventListener(UserPlugin.CONTACT_REMOVE, ContactRemoveHandler);
			server.AddServerEventListener(CONTACT_INFO, ContactInfoHandler);
		}
		#endregion


		#region Events
		public event UpdateHandler<ContactEventData> ContactsChanged;

		public event ParameterHandler<UserData> ContactInfo;
		#endregion


		#region Methods
		public void LoadContact(int uid)
		{
			SendAndWait(RequestBuilder.Build(CONTACT_LOAD).AddParam("uid", uid));
		}

		public void AddContact(int uid, string name, string description, string photo, int fraction = 0)
		{
			// fraction defaults to 0 when the caller leaves it out; name, description and photo go
			// as given under n, d and p.
			SendAndWait(RequestBuilder.Build(UserPlugin.CONTACT_SUCCESS_ADD).AddParam("uid", uid).AddParam("n", name).AddParam("d", description).AddParam("p", photo).AddParam("f", fraction));
		}

		public void RemoveContact(int uid)
		{
			SendAndWait(RequestBuilder.Build(UserPlugin.CONTACT_SUCCESS_REMOVE).AddParam("uid", uid));
		}

		public void UpdateContact(int uid, string description)
		{
			SendAndWait(RequestBuilder.Build(UserPlugin.CONTACT_SUCCESS_UPDATE).AddParam("uid", uid).AddParam("d", description));
		}
		#endregion


		#region Handlers
		private void ContactAddHandler(SocketEventData data)
		{
			if (ContactsChanged != null)
				ContactsChanged(UpdateTypes.Add, new ContactEventData(data));
		}

		private void ContactUpdateHandler(SocketEventData data)
		{
			if (ContactsChanged != null)
				ContactsChanged(UpdateTypes.Update, new ContactEventData(data));
		}

		private void ContactRemoveHandler(SocketEventData data)
		{
			if (ContactsChanged != null)
				ContactsChanged(UpdateTypes.Remove, new ContactEventData(data));
		}

		private void ContactInfoHandler(SocketEventData data)
		{
			// Only the "usr" node of the payload is read, and UserData is built from it alone.
			if (ContactInfo != null)
				ContactInfo(new UserData(data.Data["usr"]));
		}
		#endregion
	}
}
