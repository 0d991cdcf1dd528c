using System;
using System.IO;
using UnityEngine;

namespace BundleCaching
{
	/// <summary>
	/// One bundle file. Load reads it from its local path at once; a url without a local file is a native resource
	/// (Resources.Load of the url without its extension).
	/// </summary>
	public class Bundle
	{
		public Bundle(string url, string filePath)
		{
			Url = url;
			FilePath = filePath;
		}

		public string Url { get; private set; }

		public string FilePath { get; private set; }

		public BundleState State { get; private set; }

		public string Error { get; private set; }

		public AssetBundle Asset { get; private set; }

		public bool IsFileCached
		{
			get { return File.Exists(FilePath); }
		}

		public bool IsNativeResource
		{
			get { return !IsFileCached; }
		}

		public bool IsLoaded
		{
			get { return State == BundleState.Loaded || State == BundleState.Created || State == BundleState.Error; }
		}

		public bool IsCreated
		{
			get { return State == BundleState.Created || State == BundleState.Error; }
		}

		public bool IsError
		{
			get { return State == BundleState.Error; }
		}

		/// <summary>
		/// A disk full while writing the cache; nothing is written here.
		/// </summary>
		public bool IsFreeSpaceError
		{
			get { return false; }
		}

		public float LoadingProgress
		{
			get { return IsLoaded ? 1f : 0f; }
		}

		/// <summary>
		/// onlyDownload stops once the file is there, without opening it as a bundle.
		/// </summary>
		public void Load(bool onlyDownload, Action<Bundle> callback = null)
		{
			if (!IsFileCached)
			{
				State = BundleState.Error;
				Error = "No local file for " + Url;
			}
			else if (onlyDownload)
			{
				State = BundleState.Loaded;
			}
			else
			{
				Asset = AssetBundle.LoadFromFile(FilePath);
				State = Asset != null ? BundleState.Created : BundleState.Error;
				Error = Asset != null ? null : "Cannot open " + FilePath;
			}
			if (callback != null)
				callback(this);
		}

		public string GetNaticeResourcePath()
		{
			return Path.ChangeExtension(Url, null);
		}

		public void Unload(bool unloadAllLoadedObjects)
		{
			if (Asset != null)
				Asset.Unload(unloadAllLoadedObjects);
			Asset = null;
			State = BundleState.None;
		}

		public override string ToString()
		{
			return Url;
		}
	}
}
