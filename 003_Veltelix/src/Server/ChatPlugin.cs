using System.Collections.Generic;
using Data;
using SimpleJson;

namespace Server
{
	/// <summary>
	/// Client connector for the chat rooms: the messages come as cht.add, a list of chat lines of
	/// any room; a message is sent to its room with act.cht.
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
		public void SendMessage(Braredex.Vikings.Server.API.ChatRoomType room, string message)
		{
			SendAndWait(RequestBuilder.Build(CHAT_MESSAGE_SEND).AddParam("rid", (int)room).AddParam("m", message));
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
