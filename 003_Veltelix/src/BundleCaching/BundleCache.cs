using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace BundleCaching
{
	/// <summary>
	/// The bundles the client knows, by url. There is no CDN here: a bundle is read from the local file its url names
	/// (relative urls under RootUrlPath, itself under the streaming assets when relative), and a url with no local file is a resource the engine gives as a blank
	/// placeholder.
	/// </summary>
	public class BundleCache
	{
		public static string RootUrlPath { get; set; }

		public static BundleCache Instance { get; private set; }

		readonly Dictionary<string, Bundle> _bundles = new Dictionary<string, Bundle>();

		public Dictionary<string, Bundle> Bundles
		{
			get { return _bundles; }
		}

		public bool IsReady { get; private set; }

		/// <summary>
		/// The folder downloaded bundles would be kept in.
		/// </summary>
		public static string CacheFolder
		{
			get { return Path.Combine(Application.persistentDataPath, "bundles"); }
		}

		public static bool Create()
		{
			try
			{
				Directory.CreateDirectory(CacheFolder);
			}
			catch (Exception e)
			{
				CoreBase.LogWarning("Bundle cache folder cannot be made: {0}", e.Message);
				return false;
			}
			Instance = new BundleCache { IsReady = true };
			return true;
		}

		public static ulong GetDiskFreeSpace()
		{
			try
			{
				return (ulong)new DriveInfo(Path.GetPathRoot(Path.GetFullPath(CacheFolder))).AvailableFreeSpace;
			}
			catch (Exception)
			{
				return 0;
			}
		}

		public Bundle Get(string url)
		{
			Bundle bundle;
			if (!_bundles.TryGetValue(url, out bundle))
			{
				bundle = new Bundle(url, GetLocalPath(url));
				_bundles[url] = bundle;
			}
			return bundle;
		}

		public bool IsCached(string url)
		{
			return File.Exists(GetLocalPath(url));
		}

		public void Remove(Bundle bundle)
		{
			bundle.Unload(true);
			_bundles.Remove(bundle.Url);
		}

		public void ClearCacheFolder()
		{
			foreach (var bundle in new List<Bundle>(_bundles.Values))
			{
				bundle.Unload(true);
			}
			_bundles.Clear();
		}

		/// <summary>
		/// Nothing is held in memory to write out; true while the cache exists.
		/// </summary>
		public bool Flush()
		{
			return IsReady;
		}

		static string GetLocalPath(string url)
		{
			if (url.StartsWith("file:", StringComparison.OrdinalIgnoreCase))
				return new Uri(url).LocalPath;
			if (Path.IsPathRooted(url) || string.IsNullOrEmpty(RootUrlPath) || RootUrlPath.Contains("://"))
				return url;
			return Path.Combine(Application.streamingAssetsPath, RootUrlPath, url);
		}
	}
}
