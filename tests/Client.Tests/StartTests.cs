/*
 * Exercises SocketManager against a loopback TcpListener standing in for the server. One test
 * checks framing in both directions, split frames and batched arrays, and that messages and
 * disconnects are raised only on the test thread as frames run. The other starts a full TestGame
 * and waits for the push token to be stored. Frame, ReadFrame and ReadExactly build and read the
 * wire format: a 4-byte length that counts the plugin byte and the JSON, then the plugin byte,
 * then the JSON.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using HSServer;
using UnityEngine;
using Xunit;

namespace Client.Tests
{
	/// <summary>
	/// The start: the socket layer the login runs on. Tests that drive the engine's player loop share the
	/// "PlayerLoop" collection, so they never run frames at the same time.
	/// </summary>
	[Collection("PlayerLoop")]
	public class StartTests
	{
		[Fact]
		public void ServerFramesBecomeOneMessagePerObjectInThePlayerLoop()
		{
			var listener = new TcpListener(IPAddress.Loopback, 0);
			listener.Start();
			int port = ((IPEndPoint)listener.LocalEndpoint).Port;
			// SocketManager is an engine component, so it needs a GameObject, which the finally
			// block destroys.
			var sockets = new GameObject("Socket").AddComponent<SocketManager>();
			var received = new List<string>();
			var threads = new HashSet<int>();
			sockets.ProcessMessage += args =>
			{
				received.Add(args.Event.ActionField);
				threads.Add(Thread.CurrentThread.ManagedThreadId);
			};
			var lost = new List<HSConnection>();
			sockets.Disconnected += lost.Add;
			try
			{
				sockets.Connect(sockets.BalancerSocket, "127.0.0.1", port);
				using (TcpClient server = listener.AcceptTcpClient())
				{
					NetworkStream stream = server.GetStream();
					RunFramesUntil(() => sockets.IsConnected(sockets.BalancerSocket));

					sockets.Send(PluginID.Balancer, sockets.BalancerSocket, "[{\"e\":\"abc.cue\",\"lid\":\"x\"}]");
					byte[] request = ReadFrame(stream);
					Assert.Equal((byte)PluginID.Balancer, request[0]);
					Assert.Equal("[{\"e\":\"abc.cue\",\"lid\":\"x\"}]", Encoding.UTF8.GetString(request, 1, request.Length - 1));

					// An array in a frame written in two pieces, then a single object.
					byte[] batch = Frame("[{\"e\":\"usr.cue\",\"r\":true},{\"e\":\"scl.atn\"}]");
					// Seven bytes are the length, the plugin byte and two bytes of JSON. With the
					// 50 ms pause, the reader has to join one frame across separate reads.
					stream.Write(batch, 0, 7);
					stream.Flush();
					Thread.Sleep(50);
					stream.Write(batch, 7, batch.Length - 7);
					byte[] single = Frame("{\"e\":\"gam.stt\"}");
					stream.Write(single, 0, single.Length);
					// Nothing is raised yet, because delivery waits for the player loop, and no
					// frame has run since the writes.
					Assert.Empty(received);

					RunFramesUntil(() => received.Count == 3);
					Assert.Equal(new[] { "usr.cue", "scl.atn", "gam.stt" }, received);
					// Each handler call ran on the thread that runs the frames.
					Assert.Equal(new[] { Thread.CurrentThread.ManagedThreadId }, threads);
				}

				// Leaving the using block closed the server side, and the next frames report the
				// balancer socket as lost.
				RunFramesUntil(() => lost.Count > 0);
				Assert.Equal(new[] { sockets.BalancerSocket }, lost);
				Assert.False(sockets.IsConnected(sockets.BalancerSocket));
			}
			finally
			{
				sockets.Disconnect(sockets.BalancerSocket);
				UnityEngine.Object.DestroyImmediate(sockets.gameObject);
				listener.Stop();
			}
		}

		[Fact]
		public void DevicesPushTokenIsSentOnceTheGameRuns()
		{
			TestGame.Start();
			// Google services and Firebase answer available, the token comes, and act.pnt's answer keeps what was sent.
			TestGame.RunFramesUntil(() => PlayerPrefs.GetString("prev-fcm-token") != string.Empty);
			// The stored previous token must begin with the current token followed by the user's
			// id.
			Assert.StartsWith(PlayerPrefs.GetString("fcm-token") + CoreBase.Game.User.Id, PlayerPrefs.GetString("prev-fcm-token"));
		}

		private static void RunFramesUntil(Func<bool> done)
		{
			for (int frame = 0; frame < 300 && !done(); frame++)
			{
				PlayerLoop.RunFrame(0.02f);
				Thread.Sleep(10);
			}
			// The loop gives up after 300 frames, so this assert fails the test if the condition
			// never became true.
			Assert.True(done());
		}

		private static byte[] Frame(string json)
		{
			byte[] text = Encoding.UTF8.GetBytes(json);
			byte[] frame = new byte[5 + text.Length];
			// The length counts the plugin byte. For {"e":"gam.stt"}, 15 bytes of JSON give a
			// length of 16 and a frame of 20 bytes, with the length in the machine's byte order.
			BitConverter.GetBytes(1 + text.Length).CopyTo(frame, 0);
			frame[4] = (byte)PluginID.Balancer;
			text.CopyTo(frame, 5);
			return frame;
		}

		private static byte[] ReadFrame(NetworkStream stream)
		{
			byte[] header = ReadExactly(stream, 4);
			return ReadExactly(stream, BitConverter.ToInt32(header, 0));
		}

		private static byte[] ReadExactly(NetworkStream stream, int count)
		{
			var buffer = new byte[count];
			for (int offset = 0; offset < count;)
			{
				// Read may return fewer bytes than asked for, so the loop continues. A return of 0
				// means the peer closed, and the assert fails then.
				int read = stream.Read(buffer, offset, count - offset);
				Assert.True(read > 0);
				offset += read;
			}
			return buffer;
		}
	}
}
