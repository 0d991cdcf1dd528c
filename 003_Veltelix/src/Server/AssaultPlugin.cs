/*
 * Sends assault requests to the server and turns its assault pushes into C# events for the rest of
 * the client. The constructor registers ten listeners, and the handlers that raise events do so
 * only when the event has subscribers. List pushes (ass.add, ass.pas) are unpacked element by
 * element into one list per event, and party objects take the assault id from the enclosing
 * payload. The count push also writes the shared CoreBase.Game.User.AssaultCount before notifying.
 * Joining is sent with Send, and its act.aaj reply is routed to AssaultJoinResponse.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Braredex.Vikings.Server.API.Dictionary;
using Data;

namespace Server
{
	public class AssaultPlugin : BasePlugin
	{
		public event ParameterHandler<AssaultData> AssaultCreate;

		public event ParameterHandler<List<AssaultData>> AssaultAdd;

		public event ParameterHandler<AssaultData> AssaultUpdate;

		public event ParameterHandler<string> AssaultDelete;

		public event ParameterHandler<List<AssaultPartyData>> AssaultPartyAdd;

		public event ParameterHandler<AssaultPartyData> AssaultPartyUpdate;

		public event ParameterHandler<AssaultPartyReachedData> AssaultPartyReached;

		public event EmptyHandler AssaultCount;

		public event EmptyHandler AssaultJoinResponse;

		public event ParameterHandler<string> AssaultNeedBuySlot;

		public const string ASSAULT_CREATE = "act.aad";

		public const string ASSAULT_LIST = "act.aal";

		public const string ASSAULT_CANCEL = "act.asc";

		public const string ASSAULT_START = "act.aas";

		public const string ASSAULT_OPEN = "act.aao";

		public const string ASSAULT_JOIN = "act.aaj";

		public const string ASSAULT_EXTEND = "act.aex";

		public const string ASSAULT_REMOVE_PARTY = "act.apc";

		public const string ASSAULT_PARTY_ADD = "ass.pas";

		public const string ASSAULT_PARTY_UPDATE = "ass.pup";

		public const string ASSAULT_PARTY_REACHED = "ass.pre";

		public const string ASSAULT_ADD = "ass.add";

		public const string ASSAULT_UPDATE = "ass.upd";

		public const string ASSAULT_DELETE = "ass.del";

		public const string ASSAULT_COUNT = "ass.cnt";

		public const string ASSAULT_NEED_BUY_SLOT = "ass.osr";

		public AssaultPlugin(ServerController server)
		{
			server.AddServerEventListener("act.aad", AssaultCreateHandler);
			server.AddServerEventListener("ass.add", AssaultAddHandler);
			server.AddServerEventListener("ass.upd", AssaultUpdateHandler);
			server.AddServerEventListener("ass.del", AssaultDeleteHandler);
			server.AddServerEventListener("ass.pas", AssaultPartyAddHandler);
			server.AddServerEventListener("ass.pup", AssaultPartyUpdateHandler);
			server.AddServerEventListener("ass.pre", AssaultPartyReachedHandler);
			server.AddServerEventListener("ass.cnt", AssaultCountHandler);
			server.AddServerEventListener("act.aaj", AssaultJoinHandler);
			server.AddServerEventListener("ass.osr", AssaultNeedBuySlotHandler);
		}

		public void CreateAssault(int cityId, Point p, Dictionary<UnitId, long> units, bool sendHero, bool sendCounselor, int timerId, int fantomId = 0)
		{
			// The booleans h and csl go as lowercase text: bool.ToString() gives "True", so a
			// sendHero of true is sent as "true". fid is always sent, 0 by default.
			SendAndWait(RequestBuilder.Build("act.aad").AddParam("cid", cityId).AddParam("x", p.X)
				.AddParam("y", p.Y)
				.AddParam("h", sendHero.ToString().ToLowerInvariant())
				.AddParam("unt", DataHelper.CreateUnitsJson(units))
				.AddParam("tid", timerId)
				.AddParam("fid", fantomId)
				.AddParam("csl", sendCounselor.ToString().ToLowerInvariant()));
		}

		public void RequestAssaultList()
		{
			SendAndWait(RequestBuilder.Build("act.aal"));
		}

		public void StartAssault(string id, int cityId)
		{
			SendAndWait(RequestBuilder.Build("act.aas").AddParam("cid", cityId).AddParam("aid", id));
		}

		public void CancelAssault(string id, int cityId)
		{
			SendAndWait(RequestBuilder.Build("act.asc").AddParam("cid", cityId).AddParam("aid", id));
		}

		public void AssaultOpen(string id)
		{
			SendAndWait(RequestBuilder.Build("act.aao").AddParam("aid", id));
		}

		public void AssaultJoin(string id, int cityId, Dictionary<UnitId, long> units, bool sendHero, bool sendCounselor, int fantomId = 0, bool extendSlot = false, bool moneyExtend = false)
		{
			// Unlike the other requests this uses Send; the server's act.aaj reply reaches
			// AssaultJoinResponse through the listener set in the constructor. ex and m are added
			// as raw bools, while h and csl are lowercase text as in CreateAssault.
			Send(RequestBuilder.Build("act.aaj").AddParam("aid", id).AddParam("cid", cityId)
				.AddParam("h", sendHero.ToString().ToLowerInvariant())
				.AddParam("unt", DataHelper.CreateUnitsJson(units))
				.AddParam("fid", fantomId)
				.AddParam("csl", sendCounselor.ToString().ToLowerInvariant())
				.AddParam("ex", extendSlot)
				.AddParam("m", moneyExtend));
		}

		public void RemoveMember(int cityId, string asid, int uid, string mid = null)
		{
			// mid defaults to null and is still added to the request.
			SendAndWait(RequestBuilder.Build("act.apc").AddParam("aid", asid).AddParam("cid", cityId).AddParam("uid", uid)
				.AddParam("mid", mid));
		}

		public void AssaultExtend(string asid, bool money)
		{
			// money is sent as lowercase text, "true" or "false".
			SendAndWait(RequestBuilder.Build("act.aex").AddParam("aid", asid).AddParam("m", money.ToString().ToLowerInvariant()));
		}

		private void AssaultJoinHandler(SocketEventData data)
		{
			if (this.AssaultJoinResponse != null)
			{
				AssaultJoinResponse();
			}
		}

		private void AssaultNeedBuySlotHandler(SocketEventData data)
		{
			if (this.AssaultNeedBuySlot != null)
			{
				// Subscribers get only the aid value of the payload.
				this.AssaultNeedBuySlot(data.Data["aid"]);
			}
		}

		private void AssaultPartyUpdateHandler(SocketEventData data)
		{
			if (this.AssaultPartyUpdate != null)
			{
				// The party is built from the whole payload, with the aid from that same payload
				// as its assault id.
				this.AssaultPartyUpdate(new AssaultPartyData(data.Data, data.ReceiveTime, data.Data["aid"]));
			}
		}

		private void AssaultPartyReachedHandler(SocketEventData data)
		{
			if (this.AssaultPartyReached != null)
			{
				// uid is read as an integer, while aid and mid are passed as given.
				AssaultPartyReachedData obj = new AssaultPartyReachedData(data.Data["aid"], data.Data["uid"].AsInt, data.Data["mid"]);
				this.AssaultPartyReached(obj);
			}
		}

		private void AssaultCountHandler(SocketEventData data)
		{
			// Stored on the shared user object before the event fires, so it updates even with no
			// subscribers and subscribers already see the new count.
			CoreBase.Game.User.AssaultCount = new AssaultCountData(data.Data);
			if (this.AssaultCount != null)
			{
				this.AssaultCount();
			}
		}

		private void AssaultDeleteHandler(SocketEventData data)
		{
			if (this.AssaultDelete != null)
			{
				this.AssaultDelete(data.Data["aid"]);
			}
		}

		private void AssaultPartyAddHandler(SocketEventData data)
		{
			// With no subscribers the payload is not parsed at all.
			if (this.AssaultPartyAdd == null)
			{
				return;
			}
			// The aid is read once and given to every party: a pas array of three entries yields
			// three parties sharing that id and the same receive time, and an empty array still
			// raises the event with an empty list.
			var JSONNode = data.Data["aid"];
			var list = new List<AssaultPartyData>();
			SimpleJson.JSONArray asArray = data.Data["pas"].AsArray;
			for (int i = 0; i < asArray.Count; i++)
			{
				var item = new AssaultPartyData(asArray[i], data.ReceiveTime, JSONNode);
				list.Add(item);
			}
			this.AssaultPartyAdd(list);
		}

		private void AssaultUpdateHandler(SocketEventData data)
		{
			if (this.AssaultUpdate != null)
			{
				this.AssaultUpdate(new AssaultData(data.Data, data.ReceiveTime));
			}
		}

		private void AssaultAddHandler(SocketEventData data)
		{
			if (this.AssaultAdd == null)
			{
				return;
			}
			var list = new List<AssaultData>();
			// Each entry of the ass array becomes one AssaultData with the push's receive time; an
			// empty array still raises the event with an empty list.
			var asArray = data.Data["ass"].AsArray;
			for (int i = 0; i < asArray.Count; i++)
			{
				var item = new AssaultData(asArray[i], data.ReceiveTime);
				list.Add(item);
			}
			this.AssaultAdd(list);
		}

		private void AssaultCreateHandler(SocketEventData data)
		{
		}
	}
}
