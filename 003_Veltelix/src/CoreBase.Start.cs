using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using BundleCaching;
using SimpleJson;
using UnityEngine;

public partial class CoreBase
{
	/// <summary>
	/// The settings file the preloader reads; the shipped one lies in StreamingAssets and points
	/// the balancer at the local server.
	/// </summary>
	public const string MainJsonFile = "main.json";

	/// <summary>
	/// The game dictionary, parsed by DictionaryInfo.Dictionary.Parse.
	/// </summary>
	public const string DictionaryFile = "dictionary.json";

	/// <summary>
	/// The bundle list (files.json) the preloader would take from the CDN; its bundles are the files
	/// under StreamingAssets, and a bundle it doesn't list gives no asset.
	/// </summary>
	public const string FilesFile = "files.json";

	private bool _isUiReady;
	private Coroutine _beginGameCoroutine;

	private void Start()
	{
		BeginGame();
	}

	/// <summary>
	/// Starts the game from the beginning: settings, dictionary, the balancer and then the game
	/// server. A game already running is stopped first, so this also serves every restart.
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
			_isUiReady = true;
		}

		Ngui.gui.LoadScreenPanel.Visible = true;
		LoadProfile();

		if (Params.IsDebug)
		{
			Ngui.gui.LoadScreenPanel.DebugText = "1. Loading settings";
		}
		if (!LoadSettings() || !OpenBundles())
		{
			yield break;
		}
		yield return null;

		if (Params.IsDebug)
		{
			Ngui.gui.LoadScreenPanel.DebugText = "2. Loading dictionary";
		}
		if (Game.Dictionary == null && !LoadDictionary())
		{
			yield break;
		}
		Ngui.gui.LoadScreenPanel.IncrementStep(0.3f);
		yield return null;

		if (Params.IsDebug)
		{
			Ngui.gui.LoadScreenPanel.DebugText = "4. Connecting to login server";
		}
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
	/// Takes the server address and the terms of use from main.json, as the preloader does;
	/// without the server no connection is made.
	/// </summary>
	private static bool LoadSettings()
	{
		string text = ReadStreamingAsset(MainJsonFile);
		JSONNode mainJson = text == null ? null : JSON.Parse(text);
		if (mainJson == null || !mainJson.ContainsKey("server"))
		{
			Game.ConnectionError("Failed to load resources", string.Format("Main JSON: '{0}'", MainJsonFile));
			return false;
		}

		Params.Ip = mainJson["server"]["ip"].Value;
		Params.Port = mainJson["server"]["port"].AsInt;

		// The terms of use the login reports ("tou") or shows after the start.
		if (mainJson.ContainsKey("termsOfUseVersion"))
		{
			Params.TermsOfUseVersion = mainJson["termsOfUseVersion"].AsInt;
		}
		if (mainJson.ContainsKey("termsOfUseUrl"))
		{
			Params.TermsOfUseUrl = mainJson["termsOfUseUrl"];
		}
		if (mainJson.ContainsKey("touShowingType"))
		{
			Params.TermsOfUseShowingType = (TermsOfUseShowingType)mainJson["touShowingType"].AsInt;
		}
		Log("Server: {0}:{1}", Params.Ip, Params.Port);
		return true;
	}

	/// <summary>
	/// Hands the asset loaders the bundle list, as the preloader's file list step does, and lets
	/// them load.
	/// </summary>
	private static bool OpenBundles()
	{
		string text = ReadStreamingAsset(FilesFile);
		JSONArray files = text == null ? null : JSON.Parse(text).AsArray;
		if (files == null || !BundleCache.Create())
		{
			Game.ConnectionError("Failed to load resources", string.Format("Files JSON: '{0}'", FilesFile));
			return false;
		}

		Bundles.RootPath = Application.streamingAssetsPath;
		Bundles.Files = new Dictionary<string, FileDefinition>(files.Count);
		foreach (JSONNode file in files)
		{
			var fileDefinition = new FileDefinition(file);
			Bundles.Files[fileDefinition.Url] = fileDefinition;
		}
		Bundles.AllowLoad = true;
		return true;
	}

	private static bool LoadDictionary()
	{
		string path = Path.Combine(Application.streamingAssetsPath, DictionaryFile);
		if (!File.Exists(path))
		{
			Game.ConnectionError("Failed to load resources", string.Format("Dictionary: '{0}'", path));
			return false;
		}

		byte[] bytes = File.ReadAllBytes(path);
		Game.Dictionary = new DictionaryInfo.Dictionary();
		Game.Dictionary.Parse(ref bytes);
		Log("Dictionary parsed, version {0}", Game.Dictionary.Version);
		return true;
	}

	private static string ReadStreamingAsset(string name)
	{
		string path = Path.Combine(Application.streamingAssetsPath, name);
		if (!File.Exists(path))
		{
			LogWarning("Missing file: {0}", path);
			return null;
		}

		return File.ReadAllText(path);
	}
}
