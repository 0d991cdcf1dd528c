/*
 * Turns building actions into server requests and turns server pushes into typed events. Each
 * action method builds one command with short parameter keys and sends it with SendAndWait. The
 * constructor maps each push command to a handler. Every handler wraps the socket data in a
 * BuildingEventData and raises one event, with the update kind fixed by that handler. Handlers do
 * nothing when their event has no subscribers.
 */
using Data;
using Braredex.Vikings.Server.API.Dictionary;

namespace Server
{
	/// <summary>
	/// Client connector for city buildings. Changed covers the buildings themselves, QueueChanged
	/// the construction queue and DestroyChanged the demolition queue; each is raised as Add, Update
	/// or Remove, following the event's suffix.
	/// </summary>
	public class BuildingPlugin : BasePlugin
	{
		#region Commands
		/// <summary>
		/// These are push commands: the bld prefix feeds Changed, blq feeds QueueChanged and drq
		/// feeds DestroyChanged, while the add, upd and del suffix picks Add, Update or Remove.
		/// </summary>
		public const string BUILDING_ADD = "bld.add";
		public const string BUILDING_UPDATE = "bld.upd";
		public const string BUILDING_DELETE = "bld.del";
		public const string BUILDING_ADD_QUEUE = "blq.add";
		public const string BUILDING_UPDATE_QUEUE = "blq.upd";
		public const string BUILDING_DELETE_QUEUE = "blq.del";
		public const string DESTROY_ADD_QUEUE = "drq.add";
		public const string DESTROY_UPDATE_QUEUE = "drq.upd";
		public const string DESTROY_DELETE_QUEUE = "drq.del";
		/// <summary>
		/// These are request commands sent by the methods; of them only act.bds is also registered
		/// as a push, so its reply reaches SuccessSpeedUp.
		/// </summary>
		public const string BUILDING_SUCCESS_ADD = "act.bda";
		public const string BUILDING_SUCCESS_DELETE = "act.bdd";
		public const string BUILDING_SUCCESS_SPEED_UP = "act.bds";
		public const string BUILDING_SUCCESS_COMPLETE = "act.bdn";
		public const string DESTROY_SUCCESS_SPEED_UP = "act.dss";
		#endregion


		#region Constructors
		public BuildingPlugin(ServerController server)
		{
			server.AddServerEventListener(BUILDING_ADD, BuildingAddHandler);
			server.AddServerEventListener(BUILDING_UPDATE, BuildingUpdateHandler);
			server.AddServerEventListener(BUILDING_DELETE, BuildingDeleteHandler);

			server.AddServerEventListener(BUILDING_ADD_QUEUE, BuildingAddQueueHandler);
			server.AddServerEventListener(BUILDING_UPDATE_QUEUE, BuildingUpdateQueueHandler);
			server.AddServerEventListener(BUILDING_DELETE_QUEUE, BuildingDeleteQueueHandler);

			server.AddServerEventListener(DESTROY_ADD_QUEUE, DestroyAddQueueHandler);
			server.AddServerEventListener(DESTROY_UPDATE_QUEUE, DestroyUpdateQueueHandler);
			server.AddServerEventListener(DESTROY_DELETE_QUEUE, DestroyDeleteQueueHandler);

			// As with research, the speed-up reply is also listened to, carrying the queue.
			server.AddServerEventListener(BUILDING_SUCCESS_SPEED_UP, BuildingSuccessSpeedUpHandler);
		}
		#endregion


		#region Events
		public event UpdateHandler<BuildingEventData> Changed;

		public event UpdateHandler<BuildingEventData> QueueChanged;

		public event UpdateHandler<BuildingEventData> DestroyChanged;

		/// <summary>
		/// Carries the reply to a construction speed-up, always with the Update kind; a demolition
		/// speed-up raises nothing in this plugin.
		/// </summary>
		public event UpdateHandler<BuildingEventData> SuccessSpeedUp;
		#endregion


		#region Methods
		public void Build(int cityId, int buildingId, int placementId, int level, ObtainType obtain)
		{
			// Sends the obtain enum as its int value under oid, next to the city, building,
			// placement and level.
			SendAndWait(RequestBuilder.Build(BUILDING_SUCCESS_ADD)
				.AddParam("cid", cityId)
				.AddParam("bid", buildingId)
				.AddParam("pid", placementId)
				.AddParam("l", level)
				.AddParam("oid", (int) obtain));
		}

		/// <summary>
		/// Destroy removes the building at once with a torch (buying one when money is set); without
		/// it the building is dismantled over time.
		/// </summary>
		public void Delete(int cityId, string key, bool destroy, bool money)
		{
			// Both flags travel as 1 or 0: destroy true with money false gives d=1 and m=0.
			SendAndWait(RequestBuilder.Build(BUILDING_SUCCESS_DELETE)
				.AddParam("cid", cityId)
				.AddParam("bkk", key)
				.AddParam("d", destroy ? 1 : 0)
				.AddParam("m", money ? 1 : 0));
		}

		public void SpeedUp(int cityId, string queueKey, int itemId, bool money, int count)
		{
			// The construction queue key goes under ckk, as in Complete, and the count goes under
			// c next to the item id.
			SendAndWait(RequestBuilder.Build(BUILDING_SUCCESS_SPEED_UP)
				.AddParam("cid", cityId)
				.AddParam("ckk", queueKey)
				.AddParam("iid", itemId)
				.AddParam("m", money ? 1 : 0)
				.AddParam("c", count));
		}

		public void DestroySpeedUp(int cityId, string queueKey, int itemId, bool money, int count)
		{
			// Has the same shape as SpeedUp, but the demolition key goes under dkk, and the
			// command act.dss has no listener in the constructor.
			SendAndWait(RequestBuilder.Build(DESTROY_SUCCESS_SPEED_UP)
				.AddParam("cid", cityId)
				.AddParam("dkk", queueKey)
				.AddParam("iid", itemId)
				.AddParam("m", money ? 1 : 0)
				.AddParam("c", count));
		}

		/// <summary>
		/// Finishes the construction for free once its remaining time allows it.
		/// </summary>
		public void Complete(int cityId, string queueKey)
		{
			// Needs only the city and the construction queue key; no item, count or money flag is
			// sent.
			SendAndWait(RequestBuilder.Build(BUILDING_SUCCESS_COMPLETE)
				.AddParam("cid", cityId)
				.AddParam("ckk", queueKey));
		}
		#endregion


		#region Handlers
		private void BuildingAddHandler(SocketEventData data)
		{
			// The subscriber check comes first, so no BuildingEventData is built when nobody
			// listens; every handler below follows the same shape.
			if (Changed != null)
				Changed(UpdateTypes.Add, new BuildingEventData(data));
		}

		private void BuildingUpdateHandler(SocketEventData data)
		{
			if (Changed != null)
				Changed(UpdateTypes.Update, new BuildingEventData(data));
		}

		private void BuildingDeleteHandler(SocketEventData data)
		{
			if (Changed != null)
				Changed(UpdateTypes.Remove, new BuildingEventData(data));
		}

		private void BuildingAddQueueHandler(SocketEventData data)
		{
			// Construction queue pushes go to QueueChanged, kept apart from the buildings
			// themselves.
			if (QueueChanged != null)
				QueueChanged(UpdateTypes.Add, new BuildingEventData(data));
		}

		private void BuildingUpdateQueueHandler(SocketEventData data)
		{
			if (QueueChanged != null)
				QueueChanged(UpdateTypes.Update, new BuildingEventData(data));
		}

		private void BuildingDeleteQueueHandler(SocketEventData data)
		{
			if (QueueChanged != null)
				QueueChanged(UpdateTypes.Remove, new BuildingEventData(data));
		}

		private void DestroyAddQueueHandler(SocketEventData data)
		{
			// Demolition queue pushes go to DestroyChanged, kept apart from the construction
			// queue.
			if (DestroyChanged != null)
				DestroyChanged(UpdateTypes.Add, new BuildingEventData(data));
		}

		private void DestroyUpdateQueueHandler(SocketEventData data)
		{
			if (DestroyChanged != null)
				DestroyChanged(UpdateTypes.Update, new BuildingEventData(data));
		}

		private void DestroyDeleteQueueHandler(SocketEventData data)
		{
			if (DestroyChanged != null)
				DestroyChanged(UpdateTypes.Remove, new BuildingEventData(data));
		}

		private void BuildingSuccessSpeedUpHandler(SocketEventData data)
		{
			// The kind is fixed as Update for every speed-up reply.
			if (SuccessSpeedUp != null)
				SuccessSpeedUp(UpdateTypes.Update, new BuildingEventData(data));
		}
		#endregion
	}
}
