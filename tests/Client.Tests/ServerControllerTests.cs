/*
 * Drives ServerController through the private dispatch that ServerPluginTests.Receive reaches by
 * reflection. The tests cover the general Event, the per-action listeners and the queue of plugin
 * requests that wait for an echo. The wait test sends over a real loopback connection. It swaps
 * the controller into the static CoreBase.Server through its non-public setter, and its finally
 * block puts the earlier controller back and disconnects the game socket. Controller() creates the
 * shared socket layer the first time it is called, so it must run before anything touches
 * CoreBase.Socket.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Braredex.Vikings.Server.API;
using Server;
using UnityEngine;
using Xunit;
using static Client.Tests.ServerPluginTests;

namespace Client.Tests
{
	/// <summary>
	/// ServerController's dispatch of incoming messages to the listeners of their action name, and the
	/// plugins' wait for a request's echo. Shares the player loop with the other socket tests.
	/// </summary>
	[Collection("PlayerLoop")]
	public class ServerControllerTests
	{
		[Fact]
		public void AcknowledgementsInTheIgnoreListReachOnlyTheGeneralEvent()
		{
			ServerController server = Controller();
			var general = new List<string>();
			int listener = 0;
			server.Event += data => general.Add(data.ActionField);
			server.AddServerEventListener("act.rsa", data => listener++);

			Receive(server, "{\"e\":\"act.rsa\"}");
			Receive(server, "{\"nothing\":1}");

			// The message without an "e" field added nothing to the list, so it did not raise the
			// general Event at all. The "act.rsa" acknowledgement raised that event but never its
			// own listener.
			Assert.Equal(new[] { "act.rsa" }, general);
			Assert.Equal(0, listener);
		}

		[Fact]
		public void ListenerAddedTwiceRunsTwiceAndOneRemovalLeavesOne()
		{
			ServerController server = Controller();
			int calls = 0;
			ServerController.ServerEventHandler handler = data => calls++;
			server.AddServerEventListener("tst.one", handler);
			server.AddServerEventListener("tst.one", handler);

			Receive(server, "{\"e\":\"tst.one\"}");
			server.RemoveServerEventListener("tst.one", handler);
			Receive(server, "{\"e\":\"tst.one\"}");

			// The expected 3 is 2 + 1. The twice-added handler runs twice on the first message,
			// and once on the second after a single removal.
			Assert.Equal(3, calls);
		}

		[Fact]
		public void ChangesDuringDispatchTakeEffectFromTheNextMessage()
		{
			ServerController server = Controller();
			var calls = new List<string>();
			ServerController.ServerEventHandler second = data => calls.Add("second");
			ServerController.ServerEventHandler first = null;
			first = data =>
			{
				calls.Add("first");
				server.RemoveServerEventListener("tst.two", second);
				server.RemoveServerEventListener("tst.two", first);
			};
			// The throwing listener is registered first, so "first" and "second" still running
			// shows that its exception is contained.
			server.AddServerEventListener("tst.two", data => throw new System.InvalidOperationException("listener fault"));
			server.AddServerEventListener("tst.two", first);
			server.AddServerEventListener("tst.two", second);

			Receive(server, "{\"e\":\"tst.two\"}");
			Receive(server, "{\"e\":\"tst.two\"}");

			// A throwing listener does not stop the others; the removals apply to the second message.
			Assert.Equal(new[] { "first", "second" }, calls);
		}

		[Fact]
		public void AWaitEndsOnItsEchoOrOnAnErrorAndOnlyThenSendsTheNextRequest()
		{
			// Port 0 lets the system choose a free port, which is read back from LocalEndpoint
			// when connecting.
			var listener = new TcpListener(IPAddress.Loopback, 0);
			listener.Start();
			ServerController server = Controller();
			ServerController previous = CoreBase.Server;
			// Plugins send through CoreBase.Server, so this controller has to be installed before
			// the requests are made.
			typeof(CoreBase).GetProperty("Server").GetSetMethod(true).Invoke(null, new object[] { server });
			var waits = new List<(string, CommandWaitingType, int)>();
			Parameter3Handler<string, CommandWaitingType, int> onWait = (command, type, error) => waits.Add((command, type, error));
			BasePlugin.Waiting += onWait;
			try
			{
				CoreBase.Socket.Connect(CoreBase.Socket.GameSocket, "127.0.0.1", ((IPEndPoint)listener.LocalEndpoint).Port);
				using (TcpClient client = listener.AcceptTcpClient())
				{
					NetworkStream stream = client.GetStream();
					stream.ReadTimeout = 5000;
					// The connection only completes while the player loop runs. This allows up to
					// 300 frames of 0.02 s, with a 10 ms sleep after each.
					for (int frame = 0; frame < 300 && !CoreBase.Socket.IsConnected(CoreBase.Socket.GameSocket); frame++)
					{
						PlayerLoop.RunFrame(0.02f);
						Thread.Sleep(10);
					}

					server.Quest.ClientClose(991);
					// Queued behind the first wait, and sent when the echo ends it.
					server.Mail.MarkRead(MailGroup.System, "m1");
					Assert.Equal("[{\"e\":\"act.qsc\",\"qid\":991}]", ReadRequest(stream));

					// The echo ends the act.qsc wait (End, 0), and only then is the queued act.mlr
					// request written to the stream.
					Receive(server, "{\"e\":\"act.qsc\"}");
					Assert.Equal("[{\"e\":\"act.mlr\",\"gid\":" + (int)MailGroup.System + ",\"mkk\":[\"m1\"]}]", ReadRequest(stream));
					// The error with "eid" 4 ends the act.mlr wait as Error with code 4, not as
					// End.
					Receive(server, "{\"e\":\"act.err\",\"eid\":4}");
				}
			}
			finally
			{
				BasePlugin.Waiting -= onWait;
				CoreBase.Socket.Disconnect(CoreBase.Socket.GameSocket);
				typeof(CoreBase).GetProperty("Server").GetSetMethod(true).Invoke(null, new object[] { previous });
				listener.Stop();
			}

			Assert.Equal(new[]
			{
				("act.qsc", CommandWaitingType.Start, 0), ("act.qsc", CommandWaitingType.End, 0),
				("act.mlr", CommandWaitingType.Start, 0), ("act.mlr", CommandWaitingType.Error, 4)
			}, waits);
			// With both waits ended, no request is left pending.
			Assert.False(BasePlugin.IsWaitCommand);
		}

		private static string ReadRequest(NetworkStream stream)
		{
			var reader = new BinaryReader(stream);
			// A frame is a 4-byte length, read by BinaryReader as a little-endian Int32, followed
			// by that many bytes. The first of those bytes is the plugin id, which is skipped so
			// that only the UTF-8 JSON is returned.
			byte[] frame = reader.ReadBytes(reader.ReadInt32());
			return Encoding.UTF8.GetString(frame, 1, frame.Length - 1);
		}
	}
}
