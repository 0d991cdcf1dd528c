using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using HSServer;
using UnityEngine;
using Xunit;

namespace Client.Tests
{
	/// <summary>
	/// The game as the program starts it, shared by the tests of the "PlayerLoop" collection: the objects the scene
	/// holds (as host/Program.cs builds them), the client's own start against the server stand-in run in this
	/// process on a free port, and the first player's new game. Tests open screens through PanelManager and put
	/// their data in as server messages.
	/// </summary>
	internal static class TestGame
	{
		private static string _streamingAssets;
		private static int _serverPort;

		/// <summary>The player's gold when the game first started, before any test spent some.</summary>
		public static long FirstLoginMoney { get; private set; } = -1;

		/// <summary>Builds the scene and the server once, starts the game unless it runs, and closes what panels are open.</summary>
		public static void Start()
		{
			ReleaseOtherControllers();
			if (_streamingAssets == null)
			{
				_serverPort = FreePort();
				// The tests' player has done the tutorial, so that its stages point at nothing the tests open, has accepted the terms,
				string state = Path.Combine(Path.GetTempPath(), "state-" + _serverPort + ".json");
				File.WriteAllText(state, File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "state.json"))
					.Replace("\"closed\": []", "\"closed\": [ { \"qid\": 3 }, { \"qid\": 4 }, { \"qid\": 347 }, { \"qid\": 974 } ]")
					.Replace("\"termsOfUseVersion\": 0", "\"termsOfUseVersion\": 1")
					// and has gold for the purchases of every test and resources for its constructions.
					.Replace("\"money\": 500", "\"money\": 2000").Replace("\"v\": 1000, \"g\"", "\"v\": 10000, \"g\"").Replace("\"v\": 2000, \"g\"", "\"v\": 10000, \"g\"")
					// Ivar, of the other clan, has points in the clans' war.
					.Replace("\"points\": { \"2\": 80 }", "\"points\": { \"2\": 80, \"3\": 50 }"));
				new Thread(() => GameServer.Program.Main(new[] { _serverPort.ToString(), state })) { IsBackground = true }.Start();
				_streamingAssets = Directory.CreateTempSubdirectory("StreamingAssets").FullName;
				string shipped = Application.streamingAssetsPath;
				foreach (string file in Directory.GetFiles(shipped, "*", SearchOption.AllDirectories))
				{
					string copy = Path.Combine(_streamingAssets, Path.GetRelativePath(shipped, file));
					Directory.CreateDirectory(Path.GetDirectoryName(copy));
					File.Copy(file, copy);
				}
				Application.streamingAssetsPath = _streamingAssets;
				PointAt(_serverPort);
				// CoreBase begins the game when the scene starts.
				BuildScene();
			}
			else if (!CoreBase.Game.IsStarted || !CoreBase.Socket.IsGameConnected || CoreBase.Params.Port != _serverPort)
			{
				// A test that built a game of its own may have closed the shared connections or logged in to a server of its own.
				CloseAll();
				PointAt(_serverPort);
				CoreBase.Instance.BeginGame();
			}

			if (!CoreBase.Game.IsStarted)
			{
				RunFramesUntil(() => CoreBase.Game.IsStarted || Ngui.gui.FirstGamePanel.Visible);
				// A new login id is offered a new game, and the player takes it.
				if (!CoreBase.Game.IsStarted)
				{
					Ngui.gui.FirstGamePanel.NewGameClick();
					RunFramesUntil(() => CoreBase.Game.IsStarted);
				}
			}
			// The city loads and the load screen closes before a screen can open.
			RunFramesUntil(() => !ViewSwitcher.Instance.IsSwitching && !Ngui.gui.LoadScreenPanel.Visible);
			if (FirstLoginMoney < 0)
				FirstLoginMoney = CoreBase.Game.User.Money;
			// The player accepted the terms before: a start that asks them again is a fault.
			RunFrames(3);
			Assert.False(PanelManager.Instance.ActivePanel is TermsOfUseDialog, "the terms, accepted before, were asked again");
			CloseAll();
			// The last test's request is answered before this one sends its own.
			RunFramesUntil(() => !Server.BasePlugin.IsWaitCommand);
		}

		/// <summary>
		/// The controllers other tests made listen to the shared socket as well and hold ServerController.Instance;
		/// only the game's own stays.
		/// </summary>
		private static void ReleaseOtherControllers()
		{
			if (CoreBase.Socket == null || CoreBase.Server == null)
			{
				return;
			}
			FieldInfo field = typeof(SocketManager).GetField("ProcessMessage", BindingFlags.NonPublic | BindingFlags.Instance);
			var handlers = (Delegate)field.GetValue(CoreBase.Socket);
			foreach (Delegate handler in handlers == null ? new Delegate[0] : handlers.GetInvocationList())
			{
				if (handler.Target is Server.ServerController && handler.Target != CoreBase.Server)
				{
					handlers = Delegate.Remove(handlers, handler);
				}
			}
			field.SetValue(CoreBase.Socket, handlers);
			typeof(Server.ServerController).GetProperty("Instance").GetSetMethod(true).Invoke(null, new object[] { CoreBase.Server });
		}

		/// <summary>The copy of main.json the preloader reads in this run.</summary>
		public static string MainJson
		{
			get { return Path.Combine(_streamingAssets, "versions", Application.version, "and_atc", "main.json"); }
		}

		/// <summary>Sets the port in main.json so that the next BeginGame connects to the port on this machine.</summary>
		public static void PointAt(int port)
		{
			File.WriteAllText(MainJson, Regex.Replace(File.ReadAllText(MainJson), "\"port\": *[0-9]+", "\"port\": " + port));
		}

		/// <summary>Starts the game anew against a server stand-in of its own whose state file has this value (or the shipped state), as a new player.</summary>
		public static void LogInTo(string value = null)
		{
			LogInTo(shipped => value == null ? shipped : Regex.Replace(shipped, value.Substring(0, value.IndexOf(':')) + ": [a-z0-9]+", value));
		}

		/// <summary>As LogInTo, with the shipped state file as the edit makes it.</summary>
		public static void LogInTo(Func<string, string> edit)
		{
			ToFirstGame(edit);
			Ngui.gui.FirstGamePanel.NewGameClick();
		}

		/// <summary>Starts the game anew against a server stand-in of its own (the shipped state file, or as the edit makes it), up to the first-game screen its new login id is offered.</summary>
		public static void ToFirstGame(Func<string, string> edit = null)
		{
			string state = Path.Combine(Path.GetTempPath(), "state-" + Guid.NewGuid().ToString("N") + ".json");
			string shipped = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "state.json"));
			File.WriteAllText(state, edit == null ? shipped : edit(shipped));
			int port = FreePort();
			new Thread(() => GameServer.Program.Main(new[] { port.ToString(), state })) { IsBackground = true }.Start();
			Thread.Sleep(200);
			PointAt(port);
			CoreBase.Instance.BeginGame();
			RunFramesUntil(() => CoreBase.Socket.IsConnected(CoreBase.Socket.BalancerSocket) && Ngui.gui.FirstGamePanel.Visible);
		}

		/// <summary>Hands a server message to the game's controller as the socket layer does.</summary>
		public static void Receive(string json)
		{
			ServerPluginTests.Receive(CoreBase.Server, json);
		}

		/// <summary>
		/// Runs the action, then frames until the console shows the text, and returns what it showed: the client's log
		/// (the pages it opens) and the server stand-in's (each request it received).
		/// </summary>
		public static string Logged(Action action, string until)
		{
			TextWriter console = Console.Out;
			var log = new StringWriter();
			TextWriter shared = TextWriter.Synchronized(log);
			Console.SetOut(shared);
			try
			{
				action();
				RunFramesUntil(() => { lock (shared) return log.ToString().Contains(until); });
			}
			finally
			{
				Console.SetOut(console);
			}
			lock (shared) return log.ToString();
		}

		/// <summary>Types the line into the host, as its console does, and returns what the host answered.</summary>
		public static string Typed(string line)
		{
			MethodInfo run = typeof(Host.Program).GetMethod("Run", BindingFlags.NonPublic | BindingFlags.Static);
			return Logged(() => run.Invoke(null, new object[] { line }), line == "show" ? "panels:" : line.Substring(line.IndexOf(' ') + 1));
		}

		/// <summary>Runs frames until PanelManager's top panel is of the type, and returns it.</summary>
		public static T Opened<T>() where T : DynamicPanel
		{
			RunFramesUntil(() => PanelManager.Instance.ActivePanel is T && !PanelManager.Instance.IsPanelOpening);
			return (T)PanelManager.Instance.ActivePanel;
		}

		/// <summary>Closes every panel PanelManager holds; one that does not close (the terms) fails the test.</summary>
		public static void CloseAll()
		{
			for (int closed = 0; PanelManager.Instance.GetPanelsCount() > 0; closed++)
			{
				DynamicPanel top = PanelManager.Instance.GetPanel(PanelManager.Instance.GetPanelsCount() - 1);
				Assert.True(closed < 100, top.GetType().Name + " does not close");
				PanelManager.Close(top);
				RunFrames(3);
			}
		}

		public static int FreePort()
		{
			var listener = new TcpListener(IPAddress.Loopback, 0);
			listener.Start();
			int port = ((IPEndPoint)listener.LocalEndpoint).Port;
			listener.Stop();
			return port;
		}

		public static void RunFrames(int count)
		{
			for (int i = 0; i < count; i++)
			{
				PlayerLoop.RunFrame(0.05f);
			}
		}

		public static void RunFramesUntil(Func<bool> done)
		{
			// At least 400 frames and 10 s, as the stand-in's timers run on the clock.
			var clock = System.Diagnostics.Stopwatch.StartNew();
			for (int frame = 0; (frame < 400 || clock.ElapsedMilliseconds < 10000) && !done(); frame++)
			{
				PlayerLoop.RunFrame(0.05f);
				Thread.Sleep(5);
			}
			Assert.True(done());
		}

		/// <summary>What the game scene holds, as the host builds it, and the Ui's bindings once Ngui has built it.</summary>
		private static void BuildScene()
		{
			Host.Program.BuildScene();
			RunFramesUntil(() => Ngui.gui != null);
			Host.Program.Bind();
		}
	}
}
