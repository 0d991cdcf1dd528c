using Data;

namespace Server
{
	/// <summary>
	/// Client connector for quests: completed quests arrive under "qsc", closed ones under "qsd".
	/// </summary>
	public class QuestPlugin : BasePlugin
	{
		#region Commands
		public const string QUEST_COMPLETED = "qsc.add";
		public const string QUEST_CLOSED = "qsd.add";
		public const string QUEST_SUCCESS_CLIENT_CLOSE = "act.qsc";
		#endregion


		#region Constructors
		public QuestPlugin(ServerController server)
		{
			server.AddServerEventListener(QUEST_COMPLETED, QuestCompletedHandler);
			server.AddServerEventListener(QUEST_CLOSED, QuestClosedHandler);
		}
		#endregion


		#region Events
		public event ParameterHandler<QuestEventData> QuestsCompleted;

		public event ParameterHandler<QuestEventData> QuestsClosed;
		#endregion


		#region Methods
		/// <summary>
		/// Closes a quest whose goal is reached on the client, such as a tutorial step.
		/// </summary>
		public void ClientClose(int questId)
		{
			SendAndWait(RequestBuilder.Build(QUEST_SUCCESS_CLIENT_CLOSE)
				.AddParam("qid", questId));
		}
		#endregion


		#region Handlers
		private void QuestCompletedHandler(SocketEventData data)
		{
			if (QuestsCompleted != null)
				QuestsCompleted(new QuestEventData(data));
		}

		private void QuestClosedHandler(SocketEventData data)
		{
			if (QuestsClosed != null)
				QuestsClosed(new QuestEventData(data, true));
		}
		#endregion
	}
}
