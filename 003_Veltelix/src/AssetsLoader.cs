/*
 * Loads assets of type T from Unity Resources or from bundles listed in Bundles.Files, keeps them
 * in a reference-counted cache keyed by normalized path, and hands them to LoadWaiter callbacks.
 * Load serves a cached or local asset at once, adds the waiter to a load already running, or
 * starts or queues a coroutine under the MAX_LOAD_COUNT limit. ExecuteWaiters ends each load: it
 * frees a slot, starts queued coroutines and fires every waiter for the path. UnloadAsset lowers
 * the counter and, at zero, drops the entry now or marks it for timed removal, which Update
 * carries out through ProcessUnloading. The cache and waiter dictionaries are static, so every
 * loader with the same T shares them, while the queue, load count and unloading set belong to each
 * instance.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>
/// Asset loader with una caching support for local or bundle resources
/// </summary>
public class AssetsLoader<T> : MonoBehaviour {
    /// <summary>
    /// Cache keyed by "resources/..." paths with forward slashes.
    /// </summary>
    private static readonly Dictionary<string, AssetRef<T>> _dictionary = new Dictionary<string, AssetRef<T>>();
    /// <summary>
    /// Callbacks for loads in progress; a key being present marks that path as loading, and
    /// Bundles.LoadingInProgress reads the count.
    /// </summary>
    private static readonly Dictionary<string, List<LoadWaiter<T>>> _waiters = new Dictionary<string, List<LoadWaiter<T>>>();
    /// <summary>
    /// Coroutines held back because the limit was reached or others were already waiting;
    /// ExecuteWaiters starts them in order.
    /// </summary>
    private readonly Queue<IEnumerator> _loadersQueue = new Queue<IEnumerator>();
    /// <summary>
    /// Paths whose counter reached zero and await timed removal; the value is true for Normal,
    /// meaning removal should also schedule DelayedResourceUnload, and false for NormalSkipUnload.
    /// </summary>
    private readonly Dictionary<string, bool> _unloadingAsset = new Dictionary<string, bool>();
    protected int MAX_LOAD_COUNT {
        get { return 8; } //8
    }

    private readonly List<string> _toRemove = new List<string>();

    /// <summary>
    /// Seconds an unreferenced asset stays cached; a Load within this window revives it.
    /// </summary>
    protected virtual float UNLOAD_TIMEOUT {
        get { return 15.0f; }
    }

    /// <summary>
    /// Coroutines that have counted themselves as loading and have not yet reached ExecuteWaiters.
    /// </summary>
    private int currLoadingCount;
    private static Action wb;
    public bool filesConfigLoaded;

    public static Dictionary<string, List<LoadWaiter<T>>> Waiters {
        get { return _waiters; }
    }

    public IEnumerable<AssetRef<T>> ResourcesList {
        get { return _dictionary.Values; }
    }
    
    /// <summary>
    /// Nothing happens, and the waiter is never fired, when Bundles.Files is null or the path is
    /// empty; version is only stored in a new AssetRef.
    /// </summary>
    public void Load(LoadWaiter<T> waiter, string bundlePath, bool loadThisLocal = false, int version = 1) {
        if (Bundles.Files == null || string.IsNullOrEmpty(bundlePath)) return;

        // Local loads skip the cache and counters; the extension is removed for Resources, e.g.
        // "ui/icon.png" becomes "ui/icon".
        if (loadThisLocal) {
            if (Path.HasExtension(bundlePath)) {
                bundlePath = bundlePath.Replace(Path.GetExtension(bundlePath), string.Empty);
            }

            T asset;

            // For an array T such as Sprite[], every object of the element type under the path is
            // copied into a typed array.
            if (typeof(Array).IsAssignableFrom(typeof(T))) {
                var objs = Resources.LoadAll(bundlePath, typeof(T).GetElementType());
                var objsTyped = Array.CreateInstance(typeof(T).GetElementType(), objs.Length);
                Array.Copy(objs, objsTyped, objs.Length);
                asset = ((T) Convert.ChangeType(objsTyped, typeof(T)));
            } else {
                asset = ((T) Convert.ChangeType(Resources.Load(bundlePath, typeof(T)), typeof(T)));
            }

            ExecuteWaiter(waiter, asset, bundlePath);
            return;
        }

        // Same normalization as UnloadAsset so both find one entry, e.g. "ui\\icon" becomes
        // "resources/ui/icon".
        if (!bundlePath.StartsWith("resources")) bundlePath = "resources/" + bundlePath;
        bundlePath = bundlePath.Replace("\\", "/");

        // Cache hit cancels any pending timed removal and adds one reference.
        if (_dictionary.ContainsKey(bundlePath)) {
            _unloadingAsset.Remove(bundlePath);
            AssetRef<T> assetRef = _dictionary[bundlePath];
            assetRef.Counter += 1;
            ExecuteWaiter(waiter, assetRef.Asset, bundlePath);
            return;
        }

        // Paths missing from the configuration get default(T) right away.
        if (!Bundles.Files.ContainsKey(bundlePath)) {
            CoreBase.LogWarning("File not found in Files hash Dict: {0}", bundlePath);
            ExecuteWaiter(waiter, default(T), bundlePath);
            return;
        }

        if (_waiters.ContainsKey(bundlePath)) {
            _waiters[bundlePath].Add(waiter);
            return;
        }

        // Starts now only when under the limit and nothing is queued, so queued loads keep their
        // order.
        if (currLoadingCount < MAX_LOAD_COUNT && _loadersQueue.Count == 0) {
            StartCoroutine(LoadBundleCoroutine_v2(waiter, bundlePath, version));
        } else {
            _loadersQueue.Enqueue(LoadBundleCoroutine_v2(waiter, bundlePath, version));
        }
    }
    
    public void UnloadAsset(string bundlePath) {
        UnloadAsset(bundlePath, UnloadType.Normal);
    }

    /// <summary>
    /// Releases one reference and ignores unknown paths. At zero, Normal and NormalSkipUnload
    /// schedule removal after UNLOAD_TIMEOUT, while Immediately drops the entry and schedules a
    /// Resources unload.
    /// </summary>
    public void UnloadAsset(string bundlePath, UnloadType type) {
        if (string.IsNullOrEmpty(bundlePath)) return;

        if (!bundlePath.StartsWith("resources")) bundlePath = "resources/" + bundlePath;
        bundlePath = bundlePath.Replace("\\", "/");

        if (!_dictionary.ContainsKey(bundlePath)) return;

        AssetRef<T> assetRef = _dictionary[bundlePath];
        assetRef.Counter -= 1;
        if (assetRef.Counter > 0) {
            return;
        }

        switch (type) {
            case UnloadType.Normal:
            case UnloadType.NormalSkipUnload:
                // E.g. at Time.time 100 with the default timeout, the entry survives until
                // ProcessUnloading runs after time 115.
                assetRef.UnloadTimout = Time.time + UNLOAD_TIMEOUT;
                _unloadingAsset[bundlePath] = type != UnloadType.NormalSkipUnload;
                break;
            case UnloadType.Immediately:
                assetRef.Asset = default(T);
                _unloadingAsset.Remove(bundlePath);
                _dictionary.Remove(bundlePath);
                DelayedResourceUnload();
                break;
        }
    }

    /// <summary>
    /// Each UnloadAsset call lowers the first entry's counter and removes it only once it reaches
    /// zero, so the loop repeats per remaining reference. Clearing _waiters affects every loader of
    /// this T.
    /// </summary>
    public void Clean() {
        _loadersQueue.Clear();
        _waiters.Clear();
        _unloadingAsset.Clear();

        while (_dictionary.Count > 0) {
            UnloadAsset(_dictionary.First().Key, UnloadType.Immediately);
        }
    }

    /// <summary>
    /// Removes every pending entry now, ignoring timeouts, and schedules a Resources unload if
    /// anything was removed.
    /// </summary>
    public void FlushUnloading() {
        ProcessUnloading(true);
    }

    /// <summary>
    /// Checks every 0.5 seconds of unscaled time, so it keeps running while Time.timeScale is zero;
    /// the timeouts themselves compare against Time.time.
    /// </summary>
    private void Update() {
        _unloadingTimer -= Time.unscaledDeltaTime;
        if(_unloadingTimer > 0.0f) return;

        _unloadingTimer = 0.5f;
        ProcessUnloading();
    }

    /// <summary>
    /// Removals are gathered in _toRemove and applied after the loop, since the dictionary cannot
    /// change while enumerated. Marks for paths no longer cached are dropped too.
    /// </summary>
    private void ProcessUnloading(bool forceUnload = false) {
        _toRemove.Clear();
        bool hasNotNormalUnloads = false;

        foreach (KeyValuePair<string, bool> pair in _unloadingAsset) {
            if (_dictionary.ContainsKey(pair.Key)) {
                AssetRef<T> assetRef = _dictionary[pair.Key];
                if (!forceUnload && assetRef.UnloadTimout > Time.time) continue;
                assetRef.Asset = default(T);
                _dictionary.Remove(pair.Key);
            }
            _toRemove.Add(pair.Key);
            hasNotNormalUnloads |= pair.Value;
        }

        if(_toRemove.Count == 0) return;
        for (int i = 0; i < _toRemove.Count; i++) {
            _unloadingAsset.Remove(_toRemove[i]);
        }
        if(forceUnload || hasNotNormalUnloads) DelayedResourceUnload();
    }

    private float _unloadingTimer;

    /// <summary>
    /// Registers the waiter list, obtains the bundle, extracts the asset, caches it with one
    /// reference per waiter and ends through ExecuteWaiters, which lowers currLoadingCount.
    /// </summary>
    private IEnumerator LoadBundleCoroutine_v2(LoadWaiter<T> waiter, string bundlePath, int version) {
        // Returns before counting itself as loading.
        if (string.IsNullOrEmpty(bundlePath)) {
            CoreBase.LogError("Bundle path is empty: {0}", typeof(T).ToString());
            yield break;
        }

        // A queued coroutine may start after another load of the same path began; it joins that
        // list without taking a slot.
        if (_waiters.ContainsKey(bundlePath)) {
            _waiters[bundlePath].Add(waiter);
            yield break;
        }

        currLoadingCount += 1;

        _waiters[bundlePath] = new List<LoadWaiter<T>> { waiter };

        // Waits one frame before checking AllowLoad, so further Loads this frame join the list.
        yield return null;
        if (!Bundles.AllowLoad || !Bundles.Files.ContainsKey(bundlePath)) {
            ExecuteWaiters(bundlePath, default(T));
            yield break;
        }
        string bundleUrl = Bundles.Files[bundlePath].Url;

        var bundle = BundleCaching.BundleCache.Instance.Get(bundleUrl);
        bool isNative = bundle.IsNativeResource;

        if (!isNative) {
            // Retries happen only when a cached file ended in Error; that file is deleted before
            // the next attempt. Any other result sets attempts to 0, and the decrement below ends
            // the loop.
            int bundleLoadAttempts = 3;
            while (bundle.State != BundleCaching.BundleState.Created && bundleLoadAttempts > 0) {
                bundle.Load(false, null);

                // Loading being switched off mid-download releases the bundle and gives waiters
                // default(T).
                while (!bundle.IsCreated) {
                    if (!Bundles.AllowLoad) {
                        bundle.Unload(false);
                        ExecuteWaiters(bundlePath, default(T));
                        yield break;
                    }
                    yield return null;
                }

                if (bundle.IsFileCached && bundle.State == BundleCaching.BundleState.Error) {
                    CoreBase.LogWarning("Try to update invalid bundle cache for " + bundlePath + " attempts: " + bundleLoadAttempts);
                    File.Delete(bundle.FilePath);
                } else {
                    bundleLoadAttempts = 0;
                }

                bundleLoadAttempts--;
            }

            if (bundle.IsError) {
                bundle.Unload(false);
                if (bundle.IsFreeSpaceError) {
                    CoreBase.Game.FreeSpaceError(100);
                    yield break;
                }
                CoreBase.LogWarning("WWW download error: '{0}'.\nmodel_path: '{1}'", bundle.Error, bundleUrl);
                ExecuteWaiters(bundlePath, default(T));
                yield break;
            }
        }

        UnityEngine.Object[] objs = null;

        if (!isNative) {
            // For an array T the element type is requested, so Sprite[] loads every Sprite in the
            // bundle.
            var assetType = typeof(Array).IsAssignableFrom(typeof(T)) ? typeof(T).GetElementType() : typeof(T);
            var request = bundle.Asset.LoadAllAssetsAsync(assetType);
            yield return request;
            objs = request.allAssets;
            if (objs == null || objs.Length == 0) {
                CoreBase.LogWarning("Asset of type {0} was not found at: {1}", typeof(T), bundleUrl);
                bundle.Unload(false);
                ExecuteWaiters(bundlePath, default(T));
                yield break;
            }
        }

        // Entries are cached only on success; the failure exits above leave none.
        var abRef = new AssetRef<T>(bundlePath, version);
        _dictionary[bundlePath] = abRef;

        // Choice order: typed array of all loaded objects, native resource via Resources, the main
        // asset when its exact type is T, else the first loaded object.
        if (!isNative && typeof(Array).IsAssignableFrom(typeof(T))) {
            Array objsTyped = Array.CreateInstance(typeof(T).GetElementType(), objs.Length);
            Array.Copy(objs, objsTyped, objs.Length);
            abRef.Asset = ((T) Convert.ChangeType(objsTyped, typeof(T)));
        }
        else if (bundle.IsNativeResource) {
            var resPath = bundle.GetNaticeResourcePath();
            if (typeof(Array).IsAssignableFrom(typeof(T))) {
                var nativeObjs = Resources.LoadAll(resPath, typeof(T).GetElementType());
                Array nativeTyped = Array.CreateInstance(typeof(T).GetElementType(), nativeObjs.Length);
                Array.Copy(nativeObjs, nativeTyped, nativeObjs.Length);
                abRef.Asset = ((T) Convert.ChangeType(nativeTyped, typeof(T)));
            } else {
                abRef.Asset = ((T)Convert.ChangeType(Resources.Load(resPath), typeof(T)));
            }
        }
        else if (bundle.Asset != null && bundle.Asset.mainAsset != null && bundle.Asset.mainAsset.GetType() == typeof(T)) {
            abRef.Asset = ((T) Convert.ChangeType(bundle.Asset.mainAsset, typeof(T)));
        }
        else if(objs != null) {
            abRef.Asset = ((T) Convert.ChangeType(objs[0], typeof(T)));
        }

        bundle.Unload(false);
        // One reference per waiter, e.g. three Load calls sharing a download give 3, matching
        // three later UnloadAsset calls.
        abRef.Counter += _waiters.ContainsKey(bundlePath) ? _waiters[bundlePath].Count : 1;
        ExecuteWaiters(bundlePath, abRef.Asset);
    }

    /// <summary>
    /// Starts queued coroutines before firing callbacks; StartCoroutine runs one for this same path
    /// up to its first yield, so it joins the list, and the loop below fires it too.
    /// </summary>
    private void ExecuteWaiters(string bundlePath, T asset) {
        currLoadingCount -= 1;
        while (currLoadingCount < MAX_LOAD_COUNT && _loadersQueue.Count > 0) {
            StartCoroutine(_loadersQueue.Dequeue());
        }

        List<LoadWaiter<T>> waiters;
        if (!_waiters.TryGetValue(bundlePath, out waiters)) return;

        for (int i = 0; i < waiters.Count; i++) {
            LoadWaiter<T> waiter = waiters[i];
            ExecuteWaiter(waiter, asset, bundlePath);
        }

        waiters.Clear();
        _waiters.Remove(bundlePath);
    }

    private static void ExecuteWaiter(LoadWaiter<T> waiter, T asset, string bundlePath) {
        if (waiter != null) {
            waiter.FireCallback(asset);
        }
    }

    /// <summary>
    /// Runs CoreBase.UnloadUnusedAssets after one second under the key "AssetsLoader.Unload", which
    /// Bundles.Clean cancels.
    /// </summary>
    private static void DelayedResourceUnload() {
        Helper.Wait(1.0f, CoreBase.UnloadUnusedAssets, "AssetsLoader.Unload", false);
    }
}
