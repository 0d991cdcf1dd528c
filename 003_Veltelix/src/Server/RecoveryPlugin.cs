/*
 * Connects the client to the server for units awaiting recovery and for the recovery queue. The
 * constructor subscribes private handlers to server event commands. Each handler runs only when
 * its event has subscribers; it wraps the raw socket data in RecoveryEventData and raises the
 * event with Add, Update or Remove. Public methods work the other way: they build a request from
 * an action command and its parameters and pass it to SendAndWait. The speed-up command is used in
 * both directions, so a server message under the same name raises SuccessSpeedUp.
 */
namespace Server
{
	using Data;
	using System.Collections.Generic;
	using Braredex.Vikings.Server.API;
	using Braredex.Vikings.Server.API.Dictionary;
	
	public class RecoveryPlugin : BasePlugin
	{
		#region Commands
		
		/// <summary>
		/// The lzr.* and lrr.* names are only listened for. The act.* names are sent by the methods
		/// below, and act.lzs is also listened for.
		/// </summary>
		public const string UNITS_ADD = "lzr.add";
		public const string UNITS_UPDATE = "lzr.upd";
		public const string UNITS_REMOVE = "lzr.del";
		public const string ADD_RECOVER_QUEUE = "lrr.add";
		public const string UPDATE_RECOVER_QUEUE = "lrr.upd";
		public const string REMOVE_RECOVER_QUEUE = "lrr.del";
		public const string RECOVER_UNITS = "act.lzr";
		public const string REMOVE_UNIT = "act.lzd";
		public const string SPEED_UP_RECOVER = "act.lzs";
		public const string CANCEL_RECOVER = "act.lzn";
		#endregion
		
		#region Events
		public event UpdateHandler<RecoveryEventData> RecoveryChanged;

		public event UpdateHandler<RecoveryEventData> RecoveryQueueChanged;

		public event UpdateHandler<RecoveryEventData> SuccessSpeedUp;
		#endregion
		
		#region Constructors
		public RecoveryPlugin(ServerController server)
		{
			server.AddServerEventListener(UNITS_ADD, UnitsAddHandler);
			server.AddServerEventListener(UNITS_UPDATE, UnitsUpdateHandler);
			server.AddServerEventListener(UNITS_REMOVE, UnitsRemoveHandler);

			server.AddServerEventListener(ADD_RECOVER_QUEUE, AddQueueHandler);
			server.AddServerEventListener(UPDATE_RECOVER_QUEUE, UpdateQueueHandler);
			server.AddServerEventListener(REMOVE_RECOVER_QUEUE, RemoveQueueHandler);

			server.AddServerEventListener(SPEED_UP_RECOVER, RecoverySuccessSpeedUpHandler);
		}
		#endregion
		
		#region Method
		
		/// <summary>
		/// Returns without building a request when units is empty, and a null dictionary would
		/// throw on Count. DataHelper.CreateUnitsJson turns all the units into a single unt
		/// parameter, and the obtain type is sent as its integer value.
		/// </summary>
		public void Recover(int cityId, Dictionary<UnitId, long> units, ObtainType obtainType)
		{
			if (units.Count == 0)
				return;
			
			SendAndWait(RequestBuilder
				.Build(RECOVER_UNITS)
				.AddParam("cid", cityId)
				.AddParam("unt", DataHelper.CreateUnitsJson(units))
				.AddParam("oid", (int)obtainType));
		}
		
		public void RemoveUnit(int cityId, UnitId unitId, long count)
		{
			SendAndWait(RequestBuilder
				.Build(REMOVE_UNIT)
				.AddParam("cid", cityId)
				.AddParam("cnt", count)
				.AddParam("uid", (int)unitId));
		}
		
		/// <summary>
		/// The money flag becomes m=1 or m=0. For example, money true with count 3 sends m=1 and
		/// c=3, with the queue key under lkk.
		/// </summary>
		public void Speedup(int cityId, string queueKey, int itemId, bool money, int count)
		{
			SendAndWait(RequestBuilder
				.Build(SPEED_UP_RECOVER)
				.AddParam("cid", cityId)
				.AddParam("lkk", queueKey)
				.AddParam("iid", itemId)
				.AddParam("m", money ? 1 : 0)
				.AddParam("c", count));
		}
		
		public void CancelRecover(int cityId, string queueKey)
		{
			SendAndWait(RequestBuilder
				.Build(CANCEL_RECOVER)
				.AddParam("cid", cityId)
				.AddParam("lkk", queueKey));
		}
		#endregion 
		
		#region Handlers
		private void RecoverySuccessSpeedUpHandler(SocketEventData data)
		{
			if (SuccessSpeedUp != null)
				SuccessSpeedUp(UpdateTypes.Update, new RecoveryEventData(data));
		}

		private void UnitsAddHandler(SocketEventData data)
		{
			if (RecoveryChanged != null)
				RecoveryChanged(UpdateTypes.Add, new RecoveryEventData(data));
		}

		private void UnitsUpdateHandler(SocketEventData data)
		{
			if (RecoveryChanged != null)
				RecoveryChanged(UpdateTypes.Update, new RecoveryEventData(data));
		}

		/// <summary>
		/// Only this handler passes true as the second RecoveryEventData argument; that constructor
		/// decides what the flag changes.
		/// </summary>
		private void UnitsRemoveHandler(SocketEventData data)
		{
			if (RecoveryChanged != null)
				RecoveryChanged(UpdateTypes.Remove, new RecoveryEventData(data, true));
		}

		private void AddQueueHandler(SocketEventData data)
		{
			if (RecoveryQueueChanged != null)
				RecoveryQueueChanged(UpdateTypes.Add, new RecoveryEventData(data));
		}

		private void UpdateQueueHandler(SocketEventData data)
		{
			if (RecoveryQueueChanged != null)
				RecoveryQueueChanged(UpdateTypes.Update, new RecoveryEventData(data));
		}

		private void RemoveQueueHandler(SocketEventData data)
		{
			if (RecoveryQueueChanged != null)
				RecoveryQueueChanged(UpdateTypes.Remove, new RecoveryEventData(data));
		}
		#endregion
	}
}
