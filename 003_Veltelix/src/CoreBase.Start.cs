using System;
using System.Collections;
using UnityEngine;

public partial class CoreBase
{
	/// <summary>
	/// The game dictionary's bundle in files.json (Params.DictionaryBundleUrl), parsed by
	/// DictionaryInfo.Dictionary.Parse.
	/// </summary>
	public const string DictionaryFile = "resources/dictionary.json";

	private bool _isUiReady;
	private Coroutine _beginGameCoroutine;

	private void Start()
	{
		BeginGame();
	}

	/// <summary>
	/// Starts the game from the beginning: the preloader (main.json, files.json, the dictionary),
	/// the balancer and then the game server. A game already running is stopped first, so this also
	/// serves every restart.
	/// </summary>
	public void BeginGame()
	{
		Log("BeginGame");
		if (_beginGameCoroutine != null)
		{
			StopCoroutine(_beginGameCoroutine);
		}

		Game.StopGame(false);
		_beginGameCoroutine = StartCoroutine(BeginGameCoroutine());
	}

	private IEnumerator BeginGameCoroutine()
	{
		if (!_isUiReady)
		{
			// Ngui builds the Ui in its Start; PanelManager follows the Ui's load screen.
			while (Ngui.gui == null)
			{
				yield return null;
			}
			PanelManager.Instance.Init();
			// The HUD and the panels are the scene's, started when it loads, before any login, so they
			// see the first game's events.
			yield return StartCoroutine(Ngui.gui.Init());
			_isUiReady = true;
		}
		else
		{
			// A restart closes what the start before it had open: its panels, the error dialog whose
			// restart this may be, the first-game screen, which the balancer's answer shows again, and
			// the HUD's frame, which the city brings back once it loads. The terms, which close-all
			// leaves, close first; the new start asks them again if they are still not accepted.
			PanelManager.Close(PanelManager.Instance.GetPanel<TermsOfUseDialog>());
			PanelManager.CloseAll(false);
			Ngui.gui.FirstGamePanel.Hide(true);
			IntroManager.ShowGui(false);
		}

		Ngui.gui.LoadScreenPanel.Visible = true;
		LoadProfile();
		LoadSceneSettings();

		// The preloader reads main.json (the server, maintenance, update, help and terms), the
		// bundle list of files.json and the shared data, and starts the dictionary's load; it calls
		// back only when all went well, and shows the error or notice itself otherwise.
		bool isPreloaded = false;
		Bundles.AllowLoad = true;
		Bundles.Preloader.Preload(() => isPreloaded = true);
		while (!isPreloaded)
		{
			yield return null;
		}

		if (Params.IsDebug)
		{
			Ngui.gui.LoadScreenPanel.DebugText = "2. Loading dictionary";
		}
		yield return StartCoroutine(Bundles.Preloader.WaitDownloadDictionaryCoroutine());
		if (Game.Dictionary == null)
		{
			Game.ConnectionError("Failed to load resources", string.Format("Dictionary: '{0}'", Params.DictionaryBundleUrl));
			yield break;
		}
		Log("Dictionary parsed, version {0}", Game.Dictionary.Version);
		Ngui.gui.LoadScreenPanel.IncrementStep(0.3f);
		yield return null;

		if (Params.IsDebug)
		{
			Ngui.gui.LoadScreenPanel.DebugText = "4. Connecting to login server";
		}
		Log("Server: {0}:{1}", Params.Ip, Params.Port);
		yield return StartCoroutine(Game.ConnectCoroutine(Socket.BalancerSocket, Params.Ip, Params.Port));
		if (!Socket.IsConnected(Socket.BalancerSocket))
		{
			yield break;
		}

		// The balancer answers with usr.cue; Game logs in at once for a known login id and
		// offers a new game or a restore otherwise.
		if (!Server.Balancer.CheckLoginId())
		{
			Game.ConnectionError("Login failed", "CheckLoginId");
		}

		_beginGameCoroutine = null;
	}

	/// <summary>
	/// Reads the login id kept by SaveProfile; the first run gets a new one.
	/// </summary>
	private static void LoadProfile()
	{
		Params.LoginId = PlayerPrefs.GetString(Game.LoginIdKey, Params.LoginId);
		Params.FacebookToken = PlayerPrefs.GetString(Game.FacebookTokenKey, Params.FacebookToken);
		if (string.IsNullOrEmpty(Params.LoginId))
		{
			Params.LoginId = Guid.NewGuid().ToString();
			Game.SaveProfile();
		}
	}

	/// <summary>
	/// What the scene's Parameters hold in this build: the client version of the player settings
	/// (Application.version), and the preloader's main.json root and dictionary bundle in the files
	/// shipped with the client (StreamingAssets stands for the CDN: versions/M.m.b/and_atc/main.json).
	/// </summary>
	private static void LoadSceneSettings()
	{
		Params.VersionValue = Application.version;
		Params.Version = new Version(Params.VersionValue);
		Params.MainJsonRoot = Application.streamingAssetsPath + "/";
		Params.DictionaryBundleUrl = DictionaryFile;
	}
}
