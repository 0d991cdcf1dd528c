/*
 * Sends march requests and turns march, reinforcement and incoming-march events into typed events.
 * Most server names come in add, update and delete triples. Each triple feeds one UpdateHandler
 * event with the matching UpdateTypes, while the march return and the speed-up answer feed events
 * of their own. Sending a march goes through BuildSend, which sets the shared target and troop
 * fields; Send and TutorialSend each append their own extra fields. Every request names the city
 * under "cid".
 */
using System.Collections.Generic;
using Data;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;

namespace Server
{
	/// <summary>
	/// Client connector for marches: sending, returning, cancelling and speeding them up. The march
	/// queue arrives as mrq.* events, the reinforcements as rnf.* (own troops elsewhere) and def.*
	/// (others' troops here), the marches of others heading for the player as mnt.*; each is raised
	/// as Add, Update or Remove.
	/// </summary>
	public class MarchPlugin : BasePlugin
	{
		#region Commands
		/// <summary>
		/// The mrq, rnf, def and mnt names are pushed by the server and listened for; the act names
		/// are requests, though act.mrs is also listened for.
		/// </summary>
		public const string MARCH_ADD_QUEUE = "mrq.add";
		public const string MARCH_UPDATE_QUEUE = "mrq.upd";
		public const string MARCH_DELETE_QUEUE = "mrq.del";
		public const string MARCH_RETURNED = "mrq.rtn";
		public const string REINFORCE_ADD = "rnf.add";
		public const string REINFORCE_UPDATE = "rnf.upd";
		public const string REINFORCE_DELETE = "rnf.del";
		public const string DEFENCE_ADD = "def.add";
		public const string DEFENCE_UPDATE = "def.upd";
		public const string DEFENCE_DELETE = "def.del";
		public const string FOREIGN_MARCH_ADD = "mnt.add";
		public const string FOREIGN_MARCH_UPDATE = "mnt.upd";
		public const string FOREIGN_MARCH_DELETE = "mnt.del";
		public const string MARCH_SUCCESS_ADD = "act.mra";
		public const string MARCH_SUCCESS_ATTACK_MONSTER = "act.mrh";
		public const string MARCH_SUCCESS_COUNSELOR_ATTACK_MONSTER = "act.msa";
		public const string MARCH_SUCCESS_RETURN = "act.mrr";
		public const string MARCH_SUCCESS_CANCEL = "act.mac";
		public const string MARCH_SUCCESS_RETURN_DEFENCE = "act.rnr";
		public const string MARCH_SUCCESS_SPEED_UP = "act.mrs";
		#endregion


		#region Constructors
		public MarchPlugin(ServerController server)
		{
			server.AddServerEventListener(MARCH_ADD_QUEUE, MarchAddQueueHandler);
			server.AddServerEventListener(MARCH_UPDATE_QUEUE, MarchUpdateQueueHandler);
			server.AddServerEventListener(MARCH_DELETE_QUEUE, MarchDeleteQueueHandler);
			server.AddServerEventListener(MARCH_RETURNED, MarchReturnedHandler);
			// The speed-up request's own name is also registered as an event, so what arrives
			// under it is raised as SuccessSpeedUp rather than through QueueChanged.
			server.AddServerEventListener(MARCH_SUCCESS_SPEED_UP, MarchSuccessSpeedUpHandler);
			// ReinforceEventData reads "rnf" or "def", so both kinds share the handlers.
			server.AddServerEventListener(REINFORCE_ADD, ReinforceAddHandler);
			server.AddServerEventListener(REINFORCE_UPDATE, ReinforceUpdateHandler);
			server.AddServerEventListener(REINFORCE_DELETE, ReinforceDeleteHandler);
			// Because def.* reuses the rnf handlers, the UpdateTypes value alone does not tell a
			// listener which of the two kinds changed.
			server.AddServerEventListener(DEFENCE_ADD, ReinforceAddHandler);
			server.AddServerEventListener(DEFENCE_UPDATE, ReinforceUpdateHandler);
			server.AddServerEventListener(DEFENCE_DELETE, ReinforceDeleteHandler);
			server.AddServerEventListener(FOREIGN_MARCH_ADD, ForeignMarchAddHandler);
			server.AddServerEventListener(FOREIGN_MARCH_UPDATE, ForeignMarchUpdateHandler);
			server.AddServerEventListener(FOREIGN_MARCH_DELETE, ForeignMarchDeleteHandler);
		}
		#endregion


		#region Events
		public event UpdateHandler<MarchEventData> QueueChanged;

		/// <summary>
		/// Typed as an UpdateHandler, although its handler always passes UpdateTypes.Update.
		/// </summary>
		public event UpdateHandler<MarchEventData> SuccessSpeedUp;

		public event UpdateHandler<ReinforceEventData> ReinforceChanged;

		public event UpdateHandler<ForeignMarchEventData> ForeignMarchChanged;

		/// <summary>
		/// Raised when a march has come back to its city.
		/// </summary>
		public event EmptyHandler MarchReturn;
		#endregion


		#region Methods
		/// <summary>
		/// force goes as 1 or 0 while sendCounselor goes as a boolean; fantomHeroId defaults to 0
		/// and is sent every time.
		/// </summary>
		public void Send(int cityId, MarchType type, Point point, Dictionary<UnitId, long> units, bool sendHero, bool force = false, int fantomHeroId = 0, bool sendCounselor = false)
		{
			SendAndWait(BuildSend(cityId, type, point, units, sendHero)
				.AddParam("f", force ? 1 : 0)
				.AddParam("fid", fantomHeroId)
				.AddParam("csl", sendCounselor));
		}

		/// <summary>
		/// The tutorial's march: sent as a plain march, marked so the server lets it through.
		/// </summary>
		public void TutorialSend(int cityId, MarchType type, Point point, Dictionary<UnitId, long> units, bool sendHero)
		{
			// Adds only the tut flag to the shared fields, so f, fid and csl are left out of the
			// tutorial request.
			SendAndWait(BuildSend(cityId, type, point, units, sendHero)
				.AddParam("tut", true));
		}

		public void SendAttackMonster(int cityId, Point point, bool powerAttack, int fantomId)
		{
			// Takes a point but lists no troops; pa carries the power attack choice and fid the
			// fantom id.
			SendAndWait(RequestBuilder.Build(MARCH_SUCCESS_ATTACK_MONSTER)
				.AddParam("cid", cityId)
				.AddParam("x", point.X)
				.AddParam("y", point.Y)
				.AddParam("kid", point.Z)
				.AddParam("pa", powerAttack)
				.AddParam("fid", fantomId));
		}

		public void SendCounselorAttackMonster(int cityId, Point point, bool powerAttack)
		{
			// Same fields as SendAttackMonster but without fid, under its own request name.
			SendAndWait(RequestBuilder.Build(MARCH_SUCCESS_COUNSELOR_ATTACK_MONSTER)
				.AddParam("cid", cityId)
				.AddParam("x", point.X)
				.AddParam("y", point.Y)
				.AddParam("kid", point.Z)
				.AddParam("pa", powerAttack));
		}

		public void Return(int cityId, string marchKey)
		{
			SendAndWait(RequestBuilder.Build(MARCH_SUCCESS_RETURN)
				.AddParam("cid", cityId)
				.AddParam("mkk", marchKey));
		}

		/// <summary>
		/// Money buys the cancel item as part of the request.
		/// </summary>
		public void Cancel(int cityId, string marchKey, bool money)
		{
			// Like Speedup, money is sent as 1 or 0 under "m" rather than as a boolean.
			SendAndWait(RequestBuilder.Build(MARCH_SUCCESS_CANCEL)
				.AddParam("cid", cityId)
				.AddParam("mkk", marchKey)
				.AddParam("m", money ? 1 : 0));
		}

		/// <summary>
		/// Sends a reinforcement standing in the city back home.
		/// </summary>
		public void ReturnDefence(int cityId, string reinforceKey)
		{
			// The reinforcement is picked by its key under "rkk", not the "mkk" used for marches.
			SendAndWait(RequestBuilder.Build(MARCH_SUCCESS_RETURN_DEFENCE)
				.AddParam("cid", cityId)
				.AddParam("rkk", reinforceKey));
		}

		public void Speedup(int cityId, string marchKey, int itemId, bool money)
		{
			// itemId is sent even when money is true, so the request always carries both iid and
			// m.
			SendAndWait(RequestBuilder.Build(MARCH_SUCCESS_SPEED_UP)
				.AddParam("cid", cityId)
				.AddParam("mkk", marchKey)
				.AddParam("iid", itemId)
				.AddParam("m", money ? 1 : 0));
		}

		/// <summary>
		/// Returns the builder unsent so that callers can append fields before SendAndWait; the
		/// units become JSON through DataHelper.CreateUnitsJson, and the point's Z goes as "kid".
		/// </summary>
		private RequestBuilder BuildSend(int cityId, MarchType type, Point point, Dictionary<UnitId, long> units, bool sendHero)
		{
			return RequestBuilder.Build(MARCH_SUCCESS_ADD)
				.AddParam("cid", cityId)
				.AddParam("mid", (int) type)
				.AddParam("x", point.X)
				.AddParam("y", point.Y)
				.AddParam("kid", point.Z)
				.AddParam("unt", DataHelper.CreateUnitsJson(units))
				.AddParam("h", sendHero);
		}
		#endregion


		#region Handlers
		private void MarchAddQueueHandler(SocketEventData data)
		{
			if (QueueChanged != null)
				QueueChanged(UpdateTypes.Add, new MarchEventData(data));
		}

		private void MarchUpdateQueueHandler(SocketEventData data)
		{
			if (QueueChanged != null)
				QueueChanged(UpdateTypes.Update, new MarchEventData(data));
		}

		private void MarchDeleteQueueHandler(SocketEventData data)
		{
			if (QueueChanged != null)
				QueueChanged(UpdateTypes.Remove, new MarchEventData(data));
		}

		private void MarchReturnedHandler(SocketEventData data)
		{
			// The payload is ignored, so listeners learn only that a return happened, not which
			// march.
			if (MarchReturn != null)
				MarchReturn();
		}

		private void MarchSuccessSpeedUpHandler(SocketEventData data)
		{
			if (SuccessSpeedUp != null)
				SuccessSpeedUp(UpdateTypes.Update, new MarchEventData(data));
		}

		/// <summary>
		/// Runs for both rnf.add and def.add.
		/// </summary>
		private void ReinforceAddHandler(SocketEventData data)
		{
			if (ReinforceChanged != null)
				ReinforceChanged(UpdateTypes.Add, new ReinforceEventData(data));
		}

		private void ReinforceUpdateHandler(SocketEventData data)
		{
			if (ReinforceChanged != null)
				ReinforceChanged(UpdateTypes.Update, new ReinforceEventData(data));
		}

		private void ReinforceDeleteHandler(SocketEventData data)
		{
			if (ReinforceChanged != null)
				ReinforceChanged(UpdateTypes.Remove, new ReinforceEventData(data));
		}

		/// <summary>
		/// Incoming marches get their own data type, ForeignMarchEventData, built from the whole
		/// socket event.
		/// </summary>
		private void ForeignMarchAddHandler(SocketEventData data)
		{
			if (ForeignMarchChanged != null)
				ForeignMarchChanged(UpdateTypes.Add, new ForeignMarchEventData(data));
		}

		private void ForeignMarchUpdateHandler(SocketEventData data)
		{
			if (ForeignMarchChanged != null)
				ForeignMarchChanged(UpdateTypes.Update, new ForeignMarchEventData(data));
		}

		private void ForeignMarchDeleteHandler(SocketEventData data)
		{
			if (ForeignMarchChanged != null)
				ForeignMarchChanged(UpdateTypes.Remove, new ForeignMarchEventData(data));
		}
		#endregion
	}
}
