// Stands in for the game server: one listener on 127.0.0.1 that serves both the balancer and the game server,
// a session per connection. Framing, both ways: a 4-byte little-endian length N, then N bytes = 1 byte plugin id
// followed by UTF-8 JSON text.
using System;
using System.Buffers.Binary;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;
using System.Threading.Tasks;

namespace GameServer
{
	public static class Program
	{
		public static int Main (string[] args)
		{
			if (args.Length < 1 || !int.TryParse (args[0], out int port)) {
				Console.Error.WriteLine ("usage: GameServer PORT [STATE_FILE]");
				return 2;
			}

			string statePath = args.Length > 1 ? args[1] : Path.Combine (AppContext.BaseDirectory, "state.json");
			var game = new Game (State.Load (statePath), port);

			var listener = new TcpListener (IPAddress.Loopback, port);
			listener.Start ();
			Log.Write ("listening on 127.0.0.1:" + port + ", state " + statePath);

			int connections = 0;
			while (true) {
				TcpClient client = listener.AcceptTcpClient ();
				var session = new Session (client, game, Interlocked.Increment (ref connections));
				Task.Run (session.Run);
			}
		}
	}

	public static class Log
	{
		private static readonly object Gate = new object ();

		public static void Write (string line)
		{
			lock (Gate) {
				Console.WriteLine (DateTime.UtcNow.ToString ("HH:mm:ss.fff") + " " + line);
				Console.Out.Flush ();
			}
		}
	}

	/// <summary>One connection: reads frames, hands each request object to the game, writes the replies.</summary>
	public class Session
	{
		private readonly TcpClient _client;
		private readonly NetworkStream _stream;
		private readonly Game _game;
		private readonly object _writeGate = new object ();
		private byte _pluginId;

		public Session (TcpClient client, Game game, int id)
		{
			_client = client;
			_stream = client.GetStream ();
			_game = game;
			Id = id;
		}

		public int Id { get; }

		/// <summary>The player id once usr.atn passed; 0 before.</summary>
		public int UserId { get; set; }

		public bool Connected { get; private set; } = true;

		public void Run ()
		{
			Log.Write ("[" + Id + "] connected " + _client.Client.RemoteEndPoint);
			var header = new byte[4];
			try {
				while (ReadExactly (header)) {
					int length = BinaryPrimitives.ReadInt32LittleEndian (header);
					if (length < 1) {
						break;
					}

					var body = new byte[length];
					if (!ReadExactly (body)) {
						break;
					}

					_pluginId = body[0];
					string text = Encoding.UTF8.GetString (body, 1, length - 1);
					Log.Write ("[" + Id + "] > " + text);
					Receive (text);
				}
			} catch (Exception exception) when (exception is IOException || exception is SocketException || exception is ObjectDisposedException) {
			}

			Connected = false;
			_client.Close ();
			Log.Write ("[" + Id + "] closed");
		}

		private void Receive (string text)
		{
			JsonNode message;
			try {
				message = LenientJson.Parse (text);
			} catch (Exception exception) {
				Log.Write ("[" + Id + "] unreadable: " + exception.Message);
				return;
			}

			if (message is JsonArray array) {
				foreach (JsonNode element in array) {
					if (element is JsonObject request) {
						_game.Handle (this, request);
					}
				}
			} else if (message is JsonObject request) {
				_game.Handle (this, request);
			}
		}

		public void Send (JsonObject message)
		{
			string text = message.ToJsonString ();
			byte[] json = Encoding.UTF8.GetBytes (text);
			var frame = new byte[5 + json.Length];
			BinaryPrimitives.WriteInt32LittleEndian (frame, json.Length + 1);
			frame[4] = _pluginId;
			Buffer.BlockCopy (json, 0, frame, 5, json.Length);

			lock (_writeGate) {
				if (!Connected) {
					return;
				}

				Log.Write ("[" + Id + "] < " + text);
				try {
					_stream.Write (frame, 0, frame.Length);
				} catch (Exception exception) when (exception is IOException || exception is ObjectDisposedException) {
					Connected = false;
				}
			}
		}

		/// <summary>Closes the connection, as a server that goes away does.</summary>
		public void Close ()
		{
			Log.Write ("[" + Id + "] dropped");
			_client.Close ();
		}

		private bool ReadExactly (byte[] buffer)
		{
			int read = 0;
			while (read < buffer.Length) {
				int count = _stream.Read (buffer, read, buffer.Length - read);
				if (count == 0) {
					return false;
				}

				read += count;
			}

			return true;
		}
	}
}
