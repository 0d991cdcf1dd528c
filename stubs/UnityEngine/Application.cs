// Stands in for the Unity engine: Application, Screen, Input, PlayerPrefs, Debug, SystemInfo, Random.
// The stand-in plays the Android player the game is built for, with no touch and no device behind the Java
// bridge stand-in (the soft keyboard and screen cutouts get blank answers and no Java callback, the Google services
// check is told that the services are available); PlayerPrefs live in memory for the run;
// Debug writes to the console; persistentDataPath is a folder of this run under the temp directory.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11,
		LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17
	}

	public static class Application
	{
		static string s_PersistentDataPath;

		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }

		public static bool isEditor { get { return false; } }
		public static bool isMobilePlatform { get { return false; } }
		public static bool isPlaying { get { return true; } }
		public static string version { get; set; } = "1.0.0";
		public static int targetFrameRate { get; set; } = -1;

		// The data files the host ships beside the program.
		public static string streamingAssetsPath { get; set; } = Path.Combine (AppDomain.CurrentDomain.BaseDirectory, "StreamingAssets");

		public static string persistentDataPath {
			get {
				if (s_PersistentDataPath == null) {
					s_PersistentDataPath = Path.Combine (Path.GetTempPath (), "unity-stand-in-" + Process.GetCurrentProcess ().Id, "persistent");
					Directory.CreateDirectory (s_PersistentDataPath);
				}
				return s_PersistentDataPath;
			}
		}

		// Raised by Quit; the host ends its loop on it.
		public static event Action quitting;

		public static void Quit ()
		{
			Debug.Log ("Application.Quit");
			var handler = quitting;
			if (handler != null)
				handler ();
		}

		// No browser here: the address is written to the console.
		public static void OpenURL (string url) { Debug.Log ("Application.OpenURL: " + url); }
	}

	public enum ScreenOrientation { Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, AutoRotation = 5 }

	public static class Screen
	{
		// The portrait screen the game is laid out for (768 game units wide, its 768 by 1024 reference).
		public static int width { get { return 768; } }
		public static int height { get { return 1024; } }
		public static float dpi { get { return 96f; } }
		public static int sleepTimeout { get; set; } = -2;
		public static ScreenOrientation orientation { get; set; } = ScreenOrientation.Portrait;
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public Vector2 position { get; set; }
		public TouchPhase phase { get; set; }
	}

	// No mouse, keyboard, touch or sensors: the host drives the client through its own commands.
	public static class Input
	{
		static readonly Touch[] s_Touches = new Touch[0];

		public static Vector3 mousePosition { get { return Vector3.zero; } }
		public static Vector3 acceleration { get { return Vector3.zero; } }
		public static int touchCount { get { return s_Touches.Length; } }
		public static Touch GetTouch (int index) { if (index < 0 || index >= s_Touches.Length) throw new ArgumentException ("Index out of bounds."); return s_Touches[index]; }
		public static bool GetMouseButton (int button) { return false; }
		public static bool GetMouseButtonDown (int button) { return false; }
		public static bool GetMouseButtonUp (int button) { return false; }
		public static float GetAxis (string axisName) { return 0f; }
	}

	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> s_Values = new Dictionary<string, object> ();

		public static int GetInt (string key, int defaultValue = 0)
		{
			object v;
			return s_Values.TryGetValue (key, out v) && v is int ? (int)v : defaultValue;
		}

		public static string GetString (string key, string defaultValue = "")
		{
			object v;
			return s_Values.TryGetValue (key, out v) && v is string ? (string)v : defaultValue;
		}

		public static void SetInt (string key, int value) { s_Values[key] = value; }
		public static void SetString (string key, string value) { s_Values[key] = value; }
		public static void DeleteKey (string key) { s_Values.Remove (key); }
		public static void Save () { }
	}

	enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

	public static class Debug
	{
		public static void Log (object message) { Write (LogType.Log, message); }
		public static void Log (object message, Object context) { Write (LogType.Log, message); }
		public static void LogWarning (object message) { Write (LogType.Warning, message); }
		public static void LogWarning (object message, Object context) { Write (LogType.Warning, message); }
		public static void LogError (object message) { Write (LogType.Error, message); }
		public static void LogError (object message, Object context) { Write (LogType.Error, message); }
		public static void LogException (Exception exception) { Write (LogType.Exception, exception); }
		public static void LogException (Exception exception, Object context) { Write (LogType.Exception, exception); }
		public static void LogFormat (string format, params object[] args) { Write (LogType.Log, string.Format (format, args)); }
		public static void LogWarningFormat (string format, params object[] args) { Write (LogType.Warning, string.Format (format, args)); }
		public static void LogErrorFormat (string format, params object[] args) { Write (LogType.Error, string.Format (format, args)); }

		static void Write (LogType type, object message)
		{
			var text = message == null ? "Null" : message.ToString ();
			if (type == LogType.Log)
				Console.WriteLine (text);
			else
				Console.Error.WriteLine (type + ": " + text);
		}
	}

	public static class SystemInfo
	{
		public static string operatingSystem { get { return RuntimeInformation.OSDescription; } }
		public static string deviceModel { get { return "Desktop stand-in"; } }

		// Stable for the machine, as on a device.
		public static string deviceUniqueIdentifier {
			get {
				using (var md5 = System.Security.Cryptography.MD5.Create ())
					return BitConverter.ToString (md5.ComputeHash (System.Text.Encoding.UTF8.GetBytes (Environment.MachineName + "/" + Environment.UserName))).Replace ("-", "").ToLowerInvariant ();
			}
		}
	}

	public static class Random
	{
		static System.Random s_Random = new System.Random ();

		// Seeds the generator so that a run can be repeated.
		public static void InitState (int seed) { s_Random = new System.Random (seed); }

		public static float value { get { return (float)s_Random.NextDouble (); } }

		// max exclusive for ints, inclusive for floats, as in Unity.
		public static int Range (int min, int max) { return max > min ? s_Random.Next (min, max) : min; }
		public static float Range (float min, float max) { return min + (float)s_Random.NextDouble () * (max - min); }
	}

	public struct LayerMask
	{
		static readonly List<string> s_Layers = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };

		public int value { get; set; }

		public static int NameToLayer (string layerName) { return s_Layers.IndexOf (layerName); }

		public static implicit operator int (LayerMask mask) { return mask.value; }
		public static implicit operator LayerMask (int intVal) { return new LayerMask { value = intVal }; }
	}
}
