/*
 * Follows the same pattern as the recovery connector and reuses RecoveryEventData as the payload
 * for both of its events. Listened rcv.* and rcq.* commands map to handlers that raise
 * ResurrectionChanged or ResurrectionQueueChanged with Add, Update or Remove. When no one has
 * subscribed, the message is dropped. The two public methods build action requests and pass them
 * to SendAndWait; this class has no speed-up or cancel request.
 */
namespace Server
{
	using Data;
	using System.Collections.Generic;
	using Braredex.Vikings.Server.API;
	using Braredex.Vikings.Server.API.Dictionary;
	
	/// <summary>
	/// Client connector for resurrecting units: the fallen units (rcv.*, their "unt") and the
	/// resurrection queue (rcq.*, its "lrr" entries).
	/// </summary>
	public class ResurrectionPlugin : BasePlugin
	{
		#region Commands
		
		public const string UNITS_ADD = "rcv.add";
		public const string UNITS_UPDATE = "rcv.upd";
		public const string UNITS_REMOVE = "rcv.del";
		public const string ADD_RESURRECTION_QUEUE = "rcq.add";
		public const string UPDATE_RESURRECTION_QUEUE = "rcq.upd";
		public const string REMOVE_RESURRECTION_QUEUE = "rcq.del";
		/// <summary>
		/// Only these two act.* commands are sent, and the constructor registers neither of them as
		/// a listener.
		/// </summary>
		public const string RECOVER_UNITS = "act.rcv";
		public const string REMOVE_UNIT = "act.lzd";
		#endregion
		
		#region Events
		public event UpdateHandler<RecoveryEventData> ResurrectionChanged;

		public event UpdateHandler<RecoveryEventData> ResurrectionQueueChanged;
		#endregion
		
		#region Constructors
		public ResurrectionPlugin(ServerController server)
		{
			server.AddServerEventListener(UNITS_ADD, UnitsAddHandler);
			server.AddServerEventListener(UNITS_UPDATE, UnitsUpdateHandler);
			server.AddServerEventListener(UNITS_REMOVE, UnitsRemoveHandler);

			server.AddServerEventListener(ADD_RESURRECTION_QUEUE, AddQueueHandler);
			server.AddServerEventListener(UPDATE_RESURRECTION_QUEUE, UpdateQueueHandler);
			server.AddServerEventListener(REMOVE_RESURRECTION_QUEUE, RemoveQueueHandler);
		}
		#endregion
		
		#region Method
		
		/// <summary>
		/// An empty units dictionary returns before any request is built. Otherwise the units go
		/// out as one JSON string under unt, with the city under cid and the obtain type as an
		/// integer under oid.
		/// </summary>
		public void Resurrect(int cityId, Dictionary<UnitId, long> units, ObtainType obtainType)
		{
			if (units.Count == 0)
				return;
			
			SendAndWait(RequestBuilder
				.Build(RECOVER_UNITS)
				.AddParam("cid", cityId)
				.AddParam("unt", DataHelper.CreateUnitsJson(units))
				.AddParam("oid", (int)obtainType));
		}
		
		/// <summary>
		/// Sends only the city and the unit type; no count parameter is added.
		/// </summary>
		public void RemoveUnit(int cityId, UnitId unitId)
		{
			SendAndWait(RequestBuilder
				.Build(REMOVE_UNIT)
				.AddParam("cid", cityId)
				.AddParam("uid", (int)unitId));
		}
		#endregion 
		
		#region Handlers
		private void UnitsAddHandler(SocketEventData data)
		{
			if (ResurrectionChanged != null)
				ResurrectionChanged(UpdateTypes.Add, new RecoveryEventData(data));
		}

		private void UnitsUpdateHandler(SocketEventData data)
		{
			if (ResurrectionChanged != null)
				ResurrectionChanged(UpdateTypes.Update, new RecoveryEventData(data));
		}

		/// <summary>
		/// Remove events use the one-argument RecoveryEventData constructor, the same as add and
		/// update here.
		/// </summary>
		private void UnitsRemoveHandler(SocketEventData data)
		{
			if (ResurrectionChanged != null)
				ResurrectionChanged(UpdateTypes.Remove, new RecoveryEventData(data));
		}

		private void AddQueueHandler(SocketEventData data)
		{
			if (ResurrectionQueueChanged != null)
				ResurrectionQueueChanged(UpdateTypes.Add, new RecoveryEventData(data));
		}

		private void UpdateQueueHandler(SocketEventData data)
		{
			if (ResurrectionQueueChanged != null)
				ResurrectionQueueChanged(UpdateTypes.Update, new RecoveryEventData(data));
		}

		private void RemoveQueueHandler(SocketEventData data)
		{
			if (ResurrectionQueueChanged != null)
				ResurrectionQueueChanged(UpdateTypes.Remove, new RecoveryEventData(data));
		}
		#endregion
	}
}
