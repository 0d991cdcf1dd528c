using System;

/// <summary>
/// One request for an asset from AssetsLoader: the callback gets the asset (or null when it could
/// not be loaded). sender is who asked; when it is an engine object destroyed meanwhile, the
/// callback is not made. Preload marks loads made ahead of need.
/// </summary>
public class LoadWaiter<T>
{
	public bool Preload;

	public object sender;

	public Action<T> Callback;

	public void FireCallback(T asset)
	{
		var unityObject = sender as UnityEngine.Object;
		if (!ReferenceEquals(unityObject, null) && unityObject == null)
			return;
		if (Callback != null)
			Callback(asset);
	}
}
