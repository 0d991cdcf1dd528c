using System.Collections.Generic;
using Data;
using SimpleJson;

namespace Server
{
	/// <summary>
	/// Client connector for the chat rooms: the messages come as cht.add, a list of chat lines of
	/// any room; a message is sent to its room with act.cht (text m, data md).
	/// </summary>
	public class ChatPlugin : BasePlugin
	{
		#region Commands
		public const string CHAT_MESSAGES_ADD = "cht.add";
		public const string CHAT_MESSAGE_SEND = "act.cht";
		#endregion


		#region Constructors
		public ChatPlugin(ServerController server)
		{
			server.AddServerEventListener(CHAT_MESSAGES_ADD, MessagesAddHandler);
		}
		#endregion


		#region Events
		public event ParameterHandler<List<ChatData>> MessagesAdded;
		#endregion


		#region Methods
		/// <summary>
		/// What the message carries besides its text (a shared report) goes as its data, md.
		/// </summary>
		public void SendMessage(Braredex.Vikings.Server.API.ChatRoomType room, string message, ChatMessageData data = null)
		{
			var request = RequestBuilder.Build(CHAT_MESSAGE_SEND).AddParam("rid", (int)room).AddParam("m", message);
			SendAndWait(data == null ? request : request.AddParam("md", data.GetData()));
		}
		#endregion


		#region Handlers
		private void MessagesAddHandler(SocketEventData data)
		{
			if (MessagesAdded == null)
				return;
			var list = new List<ChatData>();
			JSONArray messages = data.GetArray("cht");
			if (messages != null)
			{
				foreach (JSONNode node in messages)
					list.Add(new ChatData(node));
			}
			MessagesAdded(list);
		}
		#endregion
	}
}
