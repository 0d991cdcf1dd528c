using System;
using HSServer;
using UnityEngine;

/// <summary>
/// The client's entry object: it lives on a scene object, builds the socket layer, the server
/// controller and the game object, and starts the game. Everything else reaches them through the
/// static members here. The parts that need the server plugins, the game object and the UI are in
/// the other CoreBase.*.cs files.
/// </summary>
public partial class CoreBase : MonoBehaviour
{
	public static CoreBase Instance { get; private set; }

	public static Parameters Params { get; private set; }

	public static SocketManager Socket { get; private set; }

	/// <summary>
	/// Runs coroutines that must outlive any panel or view that starts them.
	/// </summary>
	public static PersistentCoroutines PersistentCoroutines { get; private set; }

	/// <summary>
	/// Raised once, when the game has started for the first time in this run.
	/// </summary>
	public static event EmptyHandler OnFirstLoadDone;

	private static bool _isFirstLoadDone;

	private void Awake()
	{
		Instance = this;
		DontDestroyOnLoad(gameObject);

		Params = FindObjectOfType<Parameters>();
		// The pool fills its controls once the texts are loaded.
		PoolManager.Create();
		InitLanguage();
		Socket = gameObject.AddComponent<SocketManager>();
		PersistentCoroutines = gameObject.AddComponent<PersistentCoroutines>();

		// The plugins subscribe to the socket, and the managers to the plugins, so the order matters.
		CreateServer();
		CreateGame();
		CreateGuiManager();
	}

	partial void InitLanguage();

	partial void CreateServer();

	partial void CreateGame();

	partial void CreateGuiManager();

	internal static void FireFirstLoadDone()
	{
		if (_isFirstLoadDone)
		{
			return;
		}

		_isFirstLoadDone = true;
		if (OnFirstLoadDone != null)
		{
			OnFirstLoadDone();
		}
	}

	public static void Log(string format, params object[] args)
	{
		Debug.Log(Format(format, args));
	}

	public static void LogWarning(string format, params object[] args)
	{
		Debug.LogWarning(Format(format, args));
	}

	public static void LogError(string format, params object[] args)
	{
		Debug.LogError(Format(format, args));
	}

	/// <summary>
	/// Written only when the parameters ask for verbose logging.
	/// </summary>
	public static void LogVerbose(string format, params object[] args)
	{
		if (Params != null && Params.IsDebugVerbose)
		{
			Debug.Log(Format(format, args));
		}
	}

	public static void GCCollect()
	{
		GC.Collect();
	}

	public static void UnloadUnusedAssets()
	{
		Resources.UnloadUnusedAssets();
	}

	private static string Format(string format, object[] args)
	{
		// A message given without arguments is written as it is, braces included.
		return args == null || args.Length == 0 ? format : string.Format(format, args);
	}
}
