/*
 * Connects research state to the server. One set of listened commands reports changes to research
 * entries, another reports changes to the research queue, and act.* commands carry the player's
 * actions. The constructor maps each listened command to a handler. If anyone has subscribed, the
 * handler raises Changed or QueueChanged with Add, Update or Remove and the socket data wrapped in
 * ResearchEventData. Action methods build a request and hand it to SendAndWait; none of them takes
 * a city id. The speed-up command is both sent and listened for, so a server message under it
 * raises SuccessSpeedUp.
 */
using Data;
using Braredex.Vikings.Server.API.Dictionary;

namespace Server
{
	public class ResearchPlugin : BasePlugin
	{
		#region Commands
		public const string RESEARCH_ADD = "rsc.add";
		public const string RESEARCH_UPDATE = "rsc.upd";
		public const string RESEARCH_DELETE = "rsc.del";
		public const string RESEARCH_ADD_QUEUE = "rsq.add";
		public const string RESEARCH_UPDATE_QUEUE = "rsq.upd";
		public const string RESEARCH_DELETE_QUEUE = "rsq.del";
		/// <summary>
		/// Of the act.* commands, only speed-up is registered as a listener in the constructor. The
		/// add, upgrade, cancel and complete commands are send-only.
		/// </summary>
		public const string RESEARCH_SUCCESS_ADD = "act.rsa";
		public const string RESEARCH_SUCCESS_UPGRADE = "act.rsu";
		public const string RESEARCH_SUCCESS_SPEED_UP = "act.rss";
		public const string RESEARCH_SUCCESS_CANCEL = "act.rsc";
		public const string RESEARCH_SUCCESS_COMPLETE = "act.rsm";
		#endregion
		

		#region Constructors
		public ResearchPlugin(ServerController server)
		{
			server.AddServerEventListener(RESEARCH_ADD, ResearchAddHandler);
			server.AddServerEventListener(RESEARCH_UPDATE, ResearchUpdateHandler);
			server.AddServerEventListener(RESEARCH_DELETE, ResearchDeleteHandler);

			server.AddServerEventListener(RESEARCH_ADD_QUEUE, ResearchAddQueueHandler);
			server.AddServerEventListener(RESEARCH_UPDATE_QUEUE, ResearchUpdateQueueHandler);
			server.AddServerEventListener(RESEARCH_DELETE_QUEUE, ResearchDeleteQueueHandler);

			server.AddServerEventListener(RESEARCH_SUCCESS_SPEED_UP, ResearchSuccessSpeedUpHandler);
		}
		#endregion


		#region Events
		public event UpdateHandler<ResearchEventData> Changed;

		public event UpdateHandler<ResearchEventData> QueueChanged;

		public event UpdateHandler<ResearchEventData> SuccessSpeedUp;
		#endregion


		#region Method
		/// <summary>
		/// Learn and Upgrade send the same two parameters, the research type and the obtain type as
		/// integers, and differ only in the command.
		/// </summary>
		public void Learn(ResearchType id, ObtainType obtain)
		{
			SendAndWait(RequestBuilder
				.Build(RESEARCH_SUCCESS_ADD)
				.AddParam("rid", (int) id)
				.AddParam("oid", (int)obtain));
		}

		public void Upgrade(ResearchType id, ObtainType obtain)
		{
			SendAndWait(RequestBuilder
				.Build(RESEARCH_SUCCESS_UPGRADE)
				.AddParam("rid", (int) id)
				.AddParam("oid", (int)obtain));
		}

        /// <summary>
        /// The queue entry is addressed by key under ekk, the same parameter Cancel and Complete
        /// use, and money maps to m as 1 or 0.
        /// </summary>
        public void SpeedUp(string key, int itemId, bool money, int count)
		{
			SendAndWait(RequestBuilder
				.Build(RESEARCH_SUCCESS_SPEED_UP)
				.AddParam("ekk", key)
				.AddParam("iid", itemId)
				.AddParam("m", money ? 1 : 0)
				.AddParam("c", count));
		}

		public void Cancel(string key)
		{
			SendAndWait(RequestBuilder
				.Build(RESEARCH_SUCCESS_CANCEL)
				.AddParam("ekk", key));
		}

		public void Complete(string key)
		{
			SendAndWait(RequestBuilder
				.Build(RESEARCH_SUCCESS_COMPLETE)
				.AddParam("ekk", key));
		}
		#endregion


		#region Handlers
		private void ResearchSuccessSpeedUpHandler(SocketEventData data)
		{
			if (SuccessSpeedUp != null)
				SuccessSpeedUp(UpdateTypes.Update, new ResearchEventData(data));
		}

		private void ResearchAddHandler(SocketEventData data)
		{
			if (Changed != null)
				Changed(UpdateTypes.Add, new ResearchEventData(data));
		}

		private void ResearchUpdateHandler(SocketEventData data)
		{
			if (Changed != null)
				Changed(UpdateTypes.Update, new ResearchEventData(data));
		}

		private void ResearchDeleteHandler(SocketEventData data)
		{
			if (Changed != null)
				Changed(UpdateTypes.Remove, new ResearchEventData(data));
		}

		private void ResearchAddQueueHandler(SocketEventData data)
		{
			if (QueueChanged != null)
				QueueChanged(UpdateTypes.Add, new ResearchEventData(data));
		}

		private void ResearchUpdateQueueHandler(SocketEventData data)
		{
			if (QueueChanged != null)
				QueueChanged(UpdateTypes.Update, new ResearchEventData(data));
		}

		private void ResearchDeleteQueueHandler(SocketEventData data)
		{
			if (QueueChanged != null)
				QueueChanged(UpdateTypes.Remove, new ResearchEventData(data));
		}
		#endregion
	}
}
