// Stands in for the Unity engine: Resources, TextAsset, WWW, AssetBundle and Caching. There are no prefabs,
// scenes or art here: Resources.Load returns a blank placeholder of the asked type (a GameObject or component on
// a GameObject that stays out of the scene until it is instantiated, an empty texture…), or null for an abstract
// type; the game may complete a blank prefab by its path (prefabPlaceholder). There is no network: WWW reads file:// addresses and plain paths from disk (the query string is ignored)
// and reports an error for any other address.
using System;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class Resources
	{
		// Not Unity's: the game's prefabs are not shipped, so the game may complete a blank prefab by its path with
		// the scripts and nodes that its placeholder carries.
		public static Action<string, GameObject> prefabPlaceholder;

		public static T Load<T> (string path) where T : Object { return (T)Load (path, typeof (T)); }
		public static Object Load (string path) { return Load (path, typeof (Object)); }

		public static Object Load (string path, Type systemTypeInstance)
		{
			var name = Path.GetFileName (path);
			if (systemTypeInstance.IsAbstract)
				return null;
			if (systemTypeInstance == typeof (Object) || systemTypeInstance == typeof (GameObject)) {
				var prefab = new GameObject (name, true);
				if (prefabPlaceholder != null)
					prefabPlaceholder (path, prefab);
				return prefab;
			}
			if (typeof (Component).IsAssignableFrom (systemTypeInstance))
				return new GameObject (name, true).AddComponent (systemTypeInstance);
			var asset = (Object)Activator.CreateInstance (systemTypeInstance, true);
			asset.name = name;
			return asset;
		}

		public static ResourceRequest LoadAsync<T> (string path) where T : Object { return new ResourceRequest { asset = Load<T> (path) }; }

		// A folder of assets: none here.
		public static Object[] LoadAll (string path, Type systemTypeInstance) { return (Object[])Array.CreateInstance (systemTypeInstance, 0); }

		public static void UnloadAsset (Object assetToUnload) { }
		public static AsyncOperation UnloadUnusedAssets () { return new AsyncOperation (); }
	}

	public class ResourceRequest : AsyncOperation
	{
		public Object asset { get; internal set; }
	}

	public class TextAsset : Object
	{
		public TextAsset () : this (string.Empty) { }
		public TextAsset (string text) { this.text = text; bytes = Encoding.UTF8.GetBytes (text); }

		public string text { get; private set; }
		public byte[] bytes { get; private set; }
	}

	public class WWW : CustomYieldInstruction, IDisposable
	{
		public WWW (string url)
		{
			this.url = url;
			string path = url;
			if (url.StartsWith ("file:", StringComparison.OrdinalIgnoreCase))
				path = new Uri (url).LocalPath;
			else if (url.Contains ("://")) {
				error = "No network in the engine stand-in: " + url;
				return;
			}
			int query = path.IndexOf ('?');
			if (query >= 0)
				path = path.Substring (0, query);
			try {
				bytes = File.ReadAllBytes (path);
			} catch (Exception e) {
				error = "Cannot read " + path + ": " + e.Message;
			}
		}

		public string url { get; private set; }
		public string error { get; private set; }
		public byte[] bytes { get; private set; } = new byte[0];
		public string text { get { return new UTF8Encoding (false).GetString (bytes).TrimStart ('\uFEFF'); } }
		public bool isDone { get { return true; } }

		// A blank texture of the image's size (read from a PNG header; 8x8 otherwise, as Unity's error texture).
		public Texture2D texture {
			get {
				var b = bytes;
				bool png = b.Length >= 24 && b[0] == 0x89 && b[1] == 'P' && b[2] == 'N' && b[3] == 'G';
				return png ? new Texture2D (b[16] << 24 | b[17] << 16 | b[18] << 8 | b[19], b[20] << 24 | b[21] << 16 | b[22] << 8 | b[23]) { name = url }
					: new Texture2D (8, 8) { name = url };
			}
		}
		public float progress { get { return 1f; } }
		public override bool keepWaiting { get { return false; } }

		public void Dispose () { }
	}

	// A bundle file read from disk holds one text asset, the file's text (configs are shipped as plain text files);
	// there is no art format to read: a texture asked of it is a blank placeholder, and it holds no asset of any
	// other type.
	public class AssetBundle : Object
	{
		TextAsset text;

		public Object mainAsset { get { return text; } }

		public static AssetBundle LoadFromFile (string path)
		{
			if (!File.Exists (path))
				return null;
			var name = Path.GetFileName (path);
			return new AssetBundle { name = name, text = new TextAsset (File.ReadAllText (path)) { name = name } };
		}

		public AssetBundleRequest LoadAllAssetsAsync (Type type)
		{
			bool texture = type == typeof (Texture2D);
			var assets = (Object[])Array.CreateInstance (type, texture || type.IsAssignableFrom (typeof (TextAsset)) ? 1 : 0);
			if (assets.Length > 0)
				assets[0] = texture ? new Texture2D (8, 8) { name = name } : text;
			return new AssetBundleRequest { allAssets = assets };
		}

		public void Unload (bool unloadAllLoadedObjects) { Destroy (this); }
	}

	public class AssetBundleRequest : AsyncOperation
	{
		public Object[] allAssets { get; internal set; }
	}

	public static class Caching
	{
		public static bool ClearCache () { return true; }
	}
}
