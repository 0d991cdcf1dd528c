using System.Collections;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.User;
using Data;
using HSServer;

/// <summary>
/// The login: the balancer checks the login id and authenticates (scl.atn), then the game server
/// authenticates (usr.atn), pushes the player's state and starts the game (gam.stt).
/// </summary>
public partial class Game
{
	/// <summary>
	/// Seconds between two pings while the game runs.
	/// </summary>
	private const float PingInterval = 30f;

	public BalancerLoginData BalancerData { get; private set; }

	public SettingsData Settings { get; private set; }

	public string SessionId { get; private set; }

	/// <summary>
	/// The location the tutorial sends the first march to.
	/// </summary>
	public Point StudyLocationPoint { get; private set; }

	private Server.ServerController _server;

	partial void SubscribeServer()
	{
		_server = CoreBase.Server;
		CoreBase.Socket.Disconnected += SocketDisconnectedHandler;
		CoreBase.Server.Balancer.LoginIdChecked += LoginIdCheckedHandler;
		CoreBase.Server.Balancer.LoginSuccess += BalancerLoginSuccessHandler;
		CoreBase.Server.Game.GameStarted += GameStartedHandler;
		CoreBase.Server.Game.ServerTimeRecieved += SetServerTime;
		CoreBase.Server.Game.UserSession += data => SessionId = data.GetString("sid");
		CoreBase.Server.Game.StudyLocationPointRecieved += point => StudyLocationPoint = point;
		CoreBase.Server.Error.Error += ServerErrorHandler;
		CoreBase.Server.Error.Banned += BannedHandler;
	}

	/// <summary>
	/// The socket and the server's controller outlive a game that goes, and stop reporting to it.
	/// </summary>
	private void OnDestroy()
	{
		CoreBase.Socket.Disconnected -= SocketDisconnectedHandler;
		if (_server == null)
		{
			return;
		}
		_server.Balancer.LoginIdChecked -= LoginIdCheckedHandler;
		_server.Balancer.LoginSuccess -= BalancerLoginSuccessHandler;
		_server.Game.GameStarted -= GameStartedHandler;
		_server.Game.ServerTimeRecieved -= SetServerTime;
		_server.Error.Error -= ServerErrorHandler;
		_server.Error.Banned -= BannedHandler;
	}

	/// <summary>
	/// Authenticates on the balancer, connecting to it first when needed.
	/// </summary>
	public void BalancerLogin()
	{
		StartCoroutine(BalancerLoginCoroutine());
	}

	private IEnumerator BalancerLoginCoroutine()
	{
		HSConnection balancer = CoreBase.Socket.BalancerSocket;
		if (!CoreBase.Socket.IsConnected(balancer))
		{
			yield return StartCoroutine(ConnectCoroutine(balancer, CoreBase.Params.Ip, CoreBase.Params.Port));
			if (!CoreBase.Socket.IsConnected(balancer))
			{
				yield break;
			}
		}

		if (!CoreBase.Server.Balancer.Authenticate())
		{
			ConnectionError("Login failed", "Authenticate");
		}
	}

	/// <summary>
	/// Connects the socket and waits for the result; a failed connection ends in ConnectionError.
	/// </summary>
	public IEnumerator ConnectCoroutine(HSConnection socket, string host, int port)
	{
		CoreBase.Socket.Connect(socket, host, port);
		while (socket.IsConnecting)
		{
			yield return null;
		}

		if (!socket.IsConnected)
		{
			ConnectionError("Connection failed", string.Format("{0}: {1}", socket, socket.Error));
		}
	}

	/// <summary>
	/// A known login id logs in at once; a new one is offered a new game or a restore first.
	/// </summary>
	private void LoginIdCheckedHandler(UserCheckedData data)
	{
		if (data.Exists)
		{
			BalancerLogin();
			return;
		}

		Ngui.gui.FirstGamePanel.Show(data);
	}

	private void BalancerLoginSuccessHandler(BalancerLoginData data)
	{
		BalancerData = data;
		Settings = data.Settings;
		SetUser(new User { Id = data.UserId, UseFbAvatar = data.UseFbAvatar });

		BalancerLoginServer server = data.GetServer(data.ServerId);
		if (server == null)
		{
			ConnectionError("Login failed", string.Format("Unknown server {0}", data.ServerId));
			return;
		}

		StartCoroutine(GameLoginCoroutine(server));
	}

	private IEnumerator GameLoginCoroutine(BalancerLoginServer server)
	{
		if (CoreBase.Params.IsDebug)
		{
			Ngui.gui.LoadScreenPanel.DebugText = "6. Connecting to game server";
		}
		yield return StartCoroutine(ConnectCoroutine(CoreBase.Socket.GameSocket, server.Host, server.Port));
		if (!CoreBase.Socket.IsGameConnected)
		{
			yield break;
		}

		if (CoreBase.Params.IsDebug)
		{
			Ngui.gui.LoadScreenPanel.DebugText = "7. Authenticating on game server";
		}
		Ngui.gui.LoadScreenPanel.IncrementStep(0.6f);
		CoreBase.Server.Game.Authenticate();
	}

	private void GameStartedHandler()
	{
		CoreBase.Log("Game started");
		if (CoreBase.Params.IsDebug)
		{
			Ngui.gui.LoadScreenPanel.DebugText = "8. Game started";
		}
		FireGameStarted();
		// The player starts in the city; a fast restart keeps the view that is shown.
		if (ViewSwitcher.Instance.CurrentView == null)
		{
			ViewSwitcher.Instance.SetCurrentView(GUILocationType.City, false, false);
		}
		CoreBase.FireFirstLoadDone();
		StartCoroutine(PingCoroutine());
	}

	private IEnumerator PingCoroutine()
	{
		while (IsStarted)
		{
			yield return new UnityEngine.WaitForSeconds(PingInterval);
			CoreBase.Server.Game.Ping();
		}
	}

	/// <summary>
	/// Before gam.stt an error means the server refused the login (version, token, dictionary
	/// version…), and the game does not start.
	/// </summary>
	private void ServerErrorHandler(int errorCode)
	{
		if (WarningsToIgnore.Contains(errorCode))
		{
			return;
		}

		CoreBase.LogWarning("Server error {0}", errorCode);
		if (!IsStarted && errorCode == (int)CommonError.ServerNotReady)
		{
			// Its restart begins the game again.
			StopGame(false);
			PanelManager.Instance.OpenPanel(IoCSetup.ResolveType<ServerNotReadyDialog>());
		}
		else if (!IsStarted)
		{
			ConnectionError("Login failed", "Server error", errorCode.ToString());
		}
	}

	private void BannedHandler(BanReason reason)
	{
		StopGame(false);
		PanelManager.ShowBannedAlert(reason, "Banned", reason.ToString());
	}

	/// <summary>
	/// The balancer may close once the game server is reached; losing any other connection stops
	/// the game.
	/// </summary>
	private void SocketDisconnectedHandler(HSConnection socket)
	{
		HSConnection gameSocket = CoreBase.Socket.GameSocket;
		if (socket != gameSocket && (gameSocket.IsConnected || gameSocket.IsConnecting))
		{
			return;
		}

		ConnectionError("Connection lost", socket.Error ?? string.Empty);
	}

	/// <summary>
	/// Closes the connections and drops any awaited reply. GameStopped is raised when the game
	/// had started. A fast stop keeps the views for a quick return.
	/// </summary>
	public void StopGame(bool isFast)
	{
		IsFast = isFast;
		bool wasStarted = IsStarted;
		IsStarted = false;
		StopAllCoroutines();
		CoreBase.Server.Game.Cleanup();
		CoreBase.Socket.Disconnect(CoreBase.Socket.GameSocket);
		CoreBase.Socket.Disconnect(CoreBase.Socket.BalancerSocket);
		if (wasStarted)
		{
			FireGameStopped();
		}
	}

	/// <summary>
	/// Stops the game and shows the error dialog, with the server's error code if any, whose restart
	/// begins the game again.
	/// </summary>
	public void ConnectionError(string caption, string text, string errorCode = null)
	{
		CoreBase.LogWarning("Connection error: {0}. {1} {2}", caption, text, errorCode);
		StopGame(false);
		PanelManager.ShowError(caption, text, errorCode);
	}

	public void FreeSpaceError(ulong megabytes)
	{
		CoreBase.LogWarning("Not enough free space: {0} MB needed", megabytes);
		StopGame(false);
		PanelManager.ShowError("Not enough free space", string.Format("{0} MB of free space are needed.", megabytes));
	}
}
