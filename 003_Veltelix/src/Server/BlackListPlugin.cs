/*
 * Keeps the client's blacklist in step with the server. Three of the four blk.* pushes feed one
 * BlacklistUpdateEvent tagged Add, Remove or Update, each carrying BlacklistUserEventData parsed
 * from the push, and the info push raises BlacklistInfoEvent with the user found under usr. The
 * public methods send add, delete, load and update requests through SendAndWait.
 */
using System.Collections.Generic;
using UnityEngine;
using Data;

namespace Server
{
	/// <summary>
	/// Блэк-лист.
	/// </summary>
	public class BlackListPlugin : BasePlugin
	{
		public event UpdateHandler<BlacklistUserEventData> BlacklistUpdateEvent;

		public event ParameterHandler<UserData> BlacklistInfoEvent;

		public const string ADD_BLACKUSER = "act.bla";

		public const string DELETE_BLACKUSER = "act.bld";
		
		public const string LOAD_BLACKUSER = "act.bll";

		public const string UPDATE_BLACKUSER = "act.blu";

		public const string RSP_ADD_BLACKUSER = "blk.add";

		public const string RSP_DELETE_BLACKUSER = "blk.del";

		public const string RSP_INFO_BLACKUSER = "blk.nfo";

		public const string RSP_UPDATE_BLACKUSER = "blk.upd";

		public BlackListPlugin(ServerController server)
		{
			// The three list pushes share one event, so subscribers switch on the UpdateTypes
			// value instead of subscribing separately.
			server.AddServerEventListener(RSP_ADD_BLACKUSER, BlacklistUsersReceived);
			server.AddServerEventListener(RSP_DELETE_BLACKUSER, BlacklistDeleteReceived);
			server.AddServerEventListener(RSP_INFO_BLACKUSER, BlacklistInfoReceived);
			server.AddServerEventListener(RSP_UPDATE_BLACKUSER, BlacklistUpdateReceived);
			server.AddServerEventListener(UPDATE_BLACKUSER, this.UpdateDone);
		}

		private void UpdateDone(SocketEventData data)
		{
			
		}

		private void BlacklistUsersReceived(SocketEventData data)
		{
			if (BlacklistUpdateEvent != null)
			{
				BlacklistUpdateEvent(UpdateTypes.Add, new BlacklistUserEventData(data));
			}
		}
		
		private void BlacklistDeleteReceived(SocketEventData data)
		{
			if (BlacklistUpdateEvent != null)
			{
				BlacklistUpdateEvent(UpdateTypes.Remove, new BlacklistUserEventData(data));
			}
		}

		private void BlacklistUpdateReceived(SocketEventData data)
		{
			if (BlacklistUpdateEvent != null)
			{
				BlacklistUpdateEvent(UpdateTypes.Update, new BlacklistUserEventData(data));
			}
		}
		
		private void BlacklistInfoReceived(SocketEventData data)
		{
			if (BlacklistInfoEvent != null)
			{
				// Only the usr node of the payload becomes the UserData.
				BlacklistInfoEvent(new UserData(data.Data["usr"]));
			}
		}
		
		public void AddBlackuser(int uid, string name, string description, string photo, int fraction = 0)
		{
			// fraction defaults to 0 and is always sent as f.
			SendAndWait(RequestBuilder.Build(ADD_BLACKUSER).
                AddParam("uid", uid).
                AddParam("n", name).
                AddParam("d", description).
                AddParam("p", photo).
                AddParam("f", fraction));
		}

		public void RemoveBlackusers(List<int> uids)
		{
            // Deletion takes several ids at once, packed by GetKeysArray under ckk, while loading
            // and updating each work on one uid.
            SendAndWait(RequestBuilder.Build(DELETE_BLACKUSER).AddParam("ckk", GetKeysArray(uids)));
		}
		
		public void LoadBlackuser(int uid)
		{
            SendAndWait(RequestBuilder.Build(LOAD_BLACKUSER).AddParam("uid", uid));
		}
		
		public void UpdateBlackuser(int uid, string description)
		{
            SendAndWait(RequestBuilder.Build(UPDATE_BLACKUSER).AddParam("uid", uid).AddParam("d", description));
        }
	}
}
