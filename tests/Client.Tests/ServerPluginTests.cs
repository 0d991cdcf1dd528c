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
		public void PopupReachesItsListenersAsSent()
		{
			ServerController server = Controller();
			var types = new List<PopupMessageType>();
			server.Popup.NotifyReceived += data => types.Add((PopupMessageType)data.GetInt("t"));

			Receive(server, "{\"e\":\"pop.add\",\"t\":" + (int)PopupMessageType.MarchesOnWaitingLimit + "}");

			Assert.Equal(new[] { PopupMessageType.MarchesOnWaitingLimit }, types);
		}
	}
}
