using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using Data;
using HSServer;
using Server;
using SimpleJson;
using UnityEngine;
using Xunit;

namespace Client.Tests
{
	/// <summary>
	/// The server plugins: each incoming message kind a job rests on, fed through ServerController's
	/// dispatch, becomes the data event its listeners read. The socket layer they share is an engine
	/// object, so they run in the player loop's collection.
	/// </summary>
	[Collection("PlayerLoop")]
	public class ServerPluginTests
	{
		/// <summary>A controller on a socket layer of its own, as CoreBase builds it.</summary>
		internal static ServerController Controller()
		{
			if (CoreBase.Socket == null)
			{
				typeof(CoreBase).GetProperty("Socket").GetSetMethod(true)
					.Invoke(null, new object[] { new GameObject("Socket").AddComponent<SocketManager>() });
			}

			return new ServerController();
		}

		/// <summary>Hands one server message to the controller as the socket layer does.</summary>
		internal static void Receive(ServerController server, string json)
		{
			typeof(ServerController).GetMethod("ProcessMessageHandler", BindingFlags.NonPublic | BindingFlags.Instance)
				.Invoke(server, new object[] { new SocketMessageEventArgs(new SocketEventData { Data = JSON.Parse(json) }) });
		}

		[Fact]
		public void CityEventsCarryNameSkinPositionResourcesAndPhantom()
		{
			ServerController server = Controller();
			var seen = new List<string>();
			CityResourceEventData resources = null;
			server.City.CityNameChanged += (id, name) => seen.Add("name " + id + " " + name);
			server.City.CitySkinChanged += (id, skin) => seen.Add("skin " + id + " " + skin);
			server.City.CityPositionChanged += (id, p) => seen.Add("pos " + id + " " + p.X + "," + p.Y + "," + p.Z);
			server.City.CityResourceChanged += data => resources = data;
			server.City.CityPhantomChanged += phantom => seen.Add("phantom " + (phantom == null ? "none" : phantom.Point.X.ToString()));
			server.City.NeededElderTeleportItemsCountChanged += count => seen.Add("items " + count);

			Receive(server, "{\"e\":\"cty.upd\",\"cid\":1,\"n\":\"Home\",\"x\":10,\"y\":20,\"kid\":3}");
			Receive(server, "{\"e\":\"cty.upd\",\"cid\":1,\"sid\":4}");
			Receive(server, "{\"e\":\"rss.upd\",\"cid\":1,\"rss\":[{\"rid\":1,\"v\":500},{\"rid\":2,\"v\":70}]}");
			Receive(server, "{\"e\":\"phn.upd\",\"phn\":{\"x\":5,\"y\":6,\"kid\":2}}");
			Receive(server, "{\"e\":\"phn.del\"}");
			Receive(server, "{\"e\":\"act.etc\",\"c\":3}");

			Assert.Equal(new[] { "name 1 Home", "pos 1 10,20,3", "skin 1 4", "phantom 5", "phantom none", "items 3" }, seen);
			Assert.Equal(1, resources.CityId);
			Assert.Equal(500, resources.Resources[(ResourceType)1].Value);
			Assert.Equal(70, resources.Resources[(ResourceType)2].Value);
		}

		[Fact]
		public void BuildingEventsSplitIntoBuildingsConstructionAndDemolition()
		{
			ServerController server = Controller();
			var seen = new List<string>();
			server.Building.Changed += (type, data) => seen.Add("building " + type + " " + data.CityId + " " + string.Join(",", data.List.Select(b => b.Key + ":" + b.Level)));
			server.Building.QueueChanged += (type, data) => seen.Add("queue " + type + " " + data.List[0].QueueKey);
			server.Building.DestroyChanged += (type, data) => seen.Add("destroy " + type + " " + data.List[0].DestroyKey);
			server.Building.SuccessSpeedUp += (type, data) => seen.Add("speedup " + data.List[0].QueueKey);

			Receive(server, "{\"e\":\"bld.add\",\"cid\":1,\"bld\":[{\"bid\":4,\"bkk\":\"b1\",\"l\":2,\"pid\":7}]}");
			Receive(server, "{\"e\":\"blq.upd\",\"cid\":1,\"blq\":[{\"bkk\":\"b1\",\"ckk\":\"q1\",\"t\":30,\"s\":60}]}");
			Receive(server, "{\"e\":\"act.bds\",\"cid\":1,\"blq\":[{\"bkk\":\"b1\",\"ckk\":\"q1\",\"t\":0,\"s\":60}]}");
			Receive(server, "{\"e\":\"drq.del\",\"cid\":1,\"drq\":[{\"bkk\":\"b1\",\"dkk\":\"d1\"}]}");
			// The acknowledgements of build and demolish need no handling.
			Receive(server, "{\"e\":\"act.bda\"}");

			Assert.Equal(new[] { "building Add 1 b1:2", "queue Update q1", "speedup q1", "destroy Remove d1" }, seen);
		}

		[Fact]
		public void MarchQueueSpeedUpAndReturn()
		{
			ServerController server = Controller();
			var seen = new List<string>();
			server.March.QueueChanged += (type, data) => seen.Add(type + " " + string.Join(",", data.List.Select(m => m.CityId + ":" + m.Key)));
			server.March.SuccessSpeedUp += (type, data) => seen.Add("speedup " + data.List[0].Key);
			server.March.MarchReturn += () => seen.Add("returned");

			Receive(server, "{\"e\":\"mrq.add\",\"cid\":2,\"mrq\":[{\"mkk\":\"m1\",\"mid\":1,\"t\":60,\"s\":60}]}");
			Receive(server, "{\"e\":\"act.mrs\",\"cid\":2,\"mrq\":[{\"mkk\":\"m1\",\"t\":10,\"s\":60}]}");
			Receive(server, "{\"e\":\"mrq.del\",\"cid\":2,\"mrq\":[{\"mkk\":\"m1\"}]}");
			Receive(server, "{\"e\":\"mrq.rtn\"}");

			Assert.Equal(new[] { "Add 2:m1", "speedup m1", "Remove 2:m1", "returned" }, seen);
		}

		[Fact]
		public void QuestsCompletedAndClosed()
		{
			ServerController server = Controller();
			QuestEventData completed = null, closed = null;
			server.Quest.QuestsCompleted += data => completed = data;
			server.Quest.QuestsClosed += data => closed = data;

			Receive(server, "{\"e\":\"qsc.add\",\"qsc\":[{\"qid\":989},{\"qid\":991}]}");
			Receive(server, "{\"e\":\"qsd.add\",\"qsd\":[{\"qid\":5}]}");

			Assert.Equal(new[] { 989, 991 }, completed.QuestIds);
			Assert.Equal(new[] { 5 }, closed.QuestIds);
		}

		[Fact]
		public void PopupReachesItsListenersAsSent()
		{
			ServerController server = Controller();
			var types = new List<PopupMessageType>();
			server.Popup.NotifyReceived += data => types.Add((PopupMessageType)data.GetInt("t"));

			Receive(server, "{\"e\":\"pop.add\",\"t\":" + (int)PopupMessageType.MarchesOnWaitingLimit + "}");

			Assert.Equal(new[] { PopupMessageType.MarchesOnWaitingLimit }, types);
		}

		[Fact]
		public void ContactsChangeAndContactInfo()
		{
			ServerController server = Controller();
			var seen = new List<string>();
			server.Contacts.ContactsChanged += (type, data) => seen.Add(type + " " + string.Join(",", data.List.Select(c => c.Id + ":" + c.Description)));
			server.Contacts.ContactInfo += user => seen.Add("info " + user.Id);

			Receive(server, "{\"e\":\"cnt.add\",\"cnt\":[{\"uid\":7,\"n\":\"Olaf\",\"d\":\"friend\"}]}");
			Receive(server, "{\"e\":\"cnt.del\",\"cnt\":[{\"uid\":7}]}");
			Receive(server, "{\"e\":\"cnt.nfo\",\"usr\":{\"uid\":9}}");

			Assert.Equal(new[] { "Add 7:friend", "Remove 7:", "info 9" }, seen);
		}

		[Fact]
		public void PushTokenIsUpdatedOnItsAcknowledgement()
		{
			ServerController server = Controller();
			int updated = 0;
			server.PushNotification.TokenUpdated += () => updated++;

			Receive(server, "{\"e\":\"act.pnt\"}");

			Assert.Equal(1, updated);
		}

		[Fact]
		public void MailPagesOpenedMailAndCounters()
		{
			ServerController server = Controller();
			var seen = new List<string>();
			server.Mail.MailAdd += data => seen.Add("add " + string.Join(",", data.List.Select(m => m.Key)));
			server.Mail.MailOpen += data => seen.Add("open " + data.List[0].Key);
			server.Mail.MailRemove += data => seen.Add("remove " + data.List.Count);
			server.Mail.CounterChanged += data => seen.Add(string.Join(",", data.List.Select(c => c.Group + ":" + c.Count + "/" + c.Unread)));

			Receive(server, "{\"e\":\"mal.add\",\"mal\":[{\"mkk\":\"a\",\"gid\":2},{\"mkk\":\"b\",\"gid\":2}]}");
			Receive(server, "{\"e\":\"mal.opn\",\"mal\":[{\"mkk\":\"b\",\"gid\":2}]}");
			Receive(server, "{\"e\":\"mal.del\",\"mal\":[{\"mkk\":\"a\"}]}");
			Receive(server, "{\"e\":\"mlc.upd\",\"mlc\":[{\"gid\":" + (int)MailGroup.System + ",\"t\":4,\"u\":1}]}");

			Assert.Equal(new[] { "add a,b", "open b", "remove 1", MailGroup.System + ":4/1" }, seen);
		}

		[Fact]
		public void CompetitionsAddedAndEachUpdateKeyedByTimer()
		{
			ServerController server = Controller();
			var seen = new List<string>();
			server.Competitions.EventAdd += data => seen.Add("add " + string.Join(",", data.Events.Select(c => c.TimerId)));
			server.Competitions.EventOpen += c => seen.Add("open " + c.TimerId);
			server.Competitions.EventRating += c => seen.Add("rating " + c.TimerId + " " + c.Total);
			server.Competitions.EventUpdateStatus += c => seen.Add("status " + c.TimerId + " " + (int)c.CompetitionStatus);
			server.Competitions.EventDelete += c => seen.Add("delete " + c.TimerId);

			Receive(server, "{\"e\":\"cmp.add\",\"cmp\":[{\"tid\":11,\"ctp\":1},{\"tid\":12}]}");
			Receive(server, "{\"e\":\"cmp.opn\",\"tid\":11}");
			Receive(server, "{\"e\":\"cmp.rtn\",\"tid\":11,\"ttl\":25}");
			Receive(server, "{\"e\":\"cmp.ups\",\"tid\":12,\"st\":2}");
			Receive(server, "{\"e\":\"cmp.del\",\"tid\":12}");

			Assert.Equal(new[] { "add 11,12", "open 11", "rating 11 25", "status 12 2", "delete 12" }, seen);
		}
	}
}
