using System.Reflection;
using HSServer;
using Server;
using SimpleJson;
using UnityEngine;
using Xunit;

namespace Client.Tests
{
	/// <summary>
	/// The server plugins' controller as the tests build it and hand it messages through its own dispatch.
	/// The socket layer they share is an engine object, so they run in the player loop's collection.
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
	}
}
