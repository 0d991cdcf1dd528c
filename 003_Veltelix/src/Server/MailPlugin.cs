/*
 * Sends mail requests and turns mail events from the server into typed events. The mal.add,
 * mal.del and mal.opn handlers each wrap the whole socket event in a MailReportEventData and
 * differ only in which event they raise; counter updates get only the payload. All requests except
 * SendMessage name the mail group by its enum number under "gid", and they pick mails by key under
 * "mkk".
 */
using System.Collections.Generic;
using Data;
using Braredex.Vikings.Server.API;

namespace Server
{
	/// <summary>
	/// Client connector for mail. Pages of mails arrive as mal.add, removed ones as mal.del and a
	/// loaded mail as mal.opn, each with the mails under "mal"; the per-group counters arrive as
	/// mlc.upd.
	/// </summary>
	public class MailPlugin : BasePlugin
	{
		#region Commands
		public const string MAIL_ADD = "mal.add";
		public const string MAIL_REMOVE = "mal.del";
		public const string MAIL_OPEN = "mal.opn";
		public const string MAIL_COUNTER_UPDATE = "mlc.upd";
		public const string MAIL_SUCCESS_LIST = "act.mls";
		public const string MAIL_SUCCESS_READ = "act.mlr";
		public const string MAIL_SUCCESS_REMOVE = "act.mld";
		public const string MAIL_SUCCESS_LOAD = "act.mlo";
		public const string MAIL_SUCCESS_LOAD_SHARED = "act.msh";
		public const string MAIL_SUCCESS_SEND = "act.mps";
		#endregion


		#region Constructors
		public MailPlugin(ServerController server)
		{
			server.AddServerEventListener(MAIL_ADD, MailAddHandler);
			server.AddServerEventListener(MAIL_REMOVE, MailRemoveHandler);
			server.AddServerEventListener(MAIL_OPEN, MailOpenHandler);
			server.AddServerEventListener(MAIL_COUNTER_UPDATE, CounterChangedHandler);
		}
		#endregion


		#region Events
		public event ParameterHandler<MailReportEventData> MailAdd;

		public event ParameterHandler<MailReportEventData> MailRemove;

		public event ParameterHandler<MailReportEventData> MailOpen;

		public event ParameterHandler<MailCounterEventData> CounterChanged;
		#endregion


		#region Methods
		/// <summary>
		/// Asks for count mails of the group starting at start, newest first.
		/// </summary>
		public void RequestDialogs(MailGroup group, int start, int count)
		{
			// For example, start 20 with count 10 asks for the ten mails from position 20 on.
			SendAndWait(RequestBuilder.Build(MAIL_SUCCESS_LIST)
				.AddParam("gid", (int) group)
				.AddParam("s", start)
				.AddParam("c", count));
		}

		public void MarkRead(MailGroup group, string key)
		{
			// Wraps the single key in a one-item list so that both overloads send the same "mkk"
			// array form.
			MarkRead(group, new List<string> { key });
		}

		public void MarkRead(MailGroup group, List<string> keys)
		{
			SendAndWait(RequestBuilder.Build(MAIL_SUCCESS_READ)
				.AddParam("gid", (int) group)
				.AddParam("mkk", GetKeysArray(keys)));
		}

		public void RemoveKeys(MailGroup group, List<string> keys)
		{
			// Same shape as MarkRead, with the keys turned into an array by GetKeysArray; only the
			// request name differs.
			SendAndWait(RequestBuilder.Build(MAIL_SUCCESS_REMOVE)
				.AddParam("gid", (int) group)
				.AddParam("mkk", GetKeysArray(keys)));
		}

		public void LoadMail(string key, MailGroup group)
		{
			// Here "mkk" is one key string, not an array as in MarkRead and RemoveKeys.
			SendAndWait(RequestBuilder.Build(MAIL_SUCCESS_LOAD)
				.AddParam("mkk", key)
				.AddParam("gid", (int) group));
		}

		/// <summary>
		/// Loads a report another player shared to chat.
		/// </summary>
		public void LoadMailShared(string key, MailGroup group)
		{
			SendAndWait(RequestBuilder.Build(MAIL_SUCCESS_LOAD_SHARED)
				.AddParam("mkk", key)
				.AddParam("gid", (int) group));
		}

		public void SendMessage(int userId, string title, string message)
		{
			// The only request here without a group: the recipient is a user id, the title goes
			// under tl and the text under m.
			SendAndWait(RequestBuilder.Build(MAIL_SUCCESS_SEND)
				.AddParam("uid", userId)
				.AddParam("tl", title)
				.AddParam("m", message));
		}
		#endregion


		#region Handlers
		private void MailAddHandler(SocketEventData data)
		{
			if (MailAdd != null)
				MailAdd(new MailReportEventData(data));
		}

		private void MailRemoveHandler(SocketEventData data)
		{
			if (MailRemove != null)
				MailRemove(new MailReportEventData(data));
		}

		private void MailOpenHandler(SocketEventData data)
		{
			if (MailOpen != null)
				MailOpen(new MailReportEventData(data));
		}

		private void CounterChangedHandler(SocketEventData data)
		{
			// Gets only the payload, not the whole socket event, unlike the mail handlers above.
			if (CounterChanged != null)
				CounterChanged(new MailCounterEventData(data.Data));
		}
		#endregion
	}
}
