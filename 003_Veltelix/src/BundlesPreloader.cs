/*
 * Runs the startup download sequence. It fetches main.json and applies its settings, opens the
 * on-disk bundle cache, reads the file list asset, prunes cached bundles that are no longer
 * listed, downloads missing files and finally loads the buildings shared bundle. PreloadCoroutine
 * runs each stage as a nested coroutine in that order and stops at the first stage that leaves its
 * result empty or null. Stages pass data through instance fields and report failure through the
 * shared _errorFlag, which several stages reset on entry. JSON parsing and list building run as
 * ThreadHelper jobs that are polled each frame, file downloads run as parallel coroutines, and the
 * game dictionary is fetched separately by StartDownloadDictionary.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Assets.Core.Scripts.Helpers.ReportBonuses;
using BundleCaching;
using SimpleJson;
using UnityEngine;

/// <summary>
/// Unity component whose state lives entirely in instance fields, so overlapping Preload calls on
/// one instance would share and reset the same fields.
/// </summary>
public class BundlesPreloader : MonoBehaviour {
    /// <summary>
    /// Upper bound on LoadFileCoroutine instances running at once; the loading stage waits while
    /// _currLoadingCount is at this value. RemoveUnusedAssetsCoroutine also uses it as the removal
    /// count at which the whole Unity cache is cleared.
    /// </summary>
    private const int MAX_LOADING_COUNT = 10;
    /// <summary>
    /// Keys looked up in Bundles.Files by GetSharedDataUrl; the buildings entry must be present for
    /// preload to finish, while the locations entry may be absent.
    /// </summary>
    private const string BUILDINGS_SHARED_DATA_URL = "resources/buildings/shared_data.unity3d";
    private const string LOCATIONS_SHARED_DATA_URL = "resources/world/locations/shared_data.unity3d";

    /// <summary>
    /// Downloads started but not yet finished successfully; it is raised before each start and
    /// lowered only in the success branch of LoadFileCoroutine.
    /// </summary>
    private int _currLoadingCount = 0;
    /// <summary>
    /// Files downloaded successfully in this run; the loading stage waits until it equals
    /// _filesForLoading.Count.
    /// </summary>
    private int _loadedCount = 0;
    /// <summary>
    /// Files picked by PreloadAssetsPrepareLoadingCoroutine as neither cached nor built in; set to
    /// null at the end of a run and recreated on the next.
    /// </summary>
    private List<FileDefinition> _filesForLoading = null;
    /// <summary>
    /// Sum in bytes of the declared sizes of _filesForLoading; zero means nothing to download, and
    /// the loading stage is then skipped.
    /// </summary>
    private ulong _totalMemory = 0;
    /// <summary>
    /// Bytes counted as received: each finished file adds its full size, each running download adds
    /// its current partial share.
    /// </summary>
    private ulong _loadedMemory = 0;
    /// <summary>
    /// Failure signal shared by all stages and running downloads; one failed download sets it, and
    /// the other downloads and loops stop at their next check.
    /// </summary>
    private bool _errorFlag = false;
    private JSONNode _mainJson = null;

    /// <summary>
    /// Fastest and slowest single download in seconds; reset at the start of each loading stage and
    /// used only in log messages.
    /// </summary>
    private double _minTime = float.MaxValue;
    private double _maxTime = float.MinValue;

    /// <summary>
    /// Bundle URL of the file list, read from the 'files' key of main.json; it stays empty when
    /// main.json parsing exits early, and that ends the run.
    /// </summary>
    private string _filesAssetUrl;
    /// <summary>
    /// Parsed file list with one object per file; null means loading failed or the list was empty.
    /// </summary>
    private JSONArray _filesJson = null;
    /// <summary>
    /// True while a dictionary load is in flight; volatile, so each read gets the latest written
    /// value even when the write came from another thread.
    /// </summary>
    private volatile bool _isDictionaryLoad = false;

    /// <summary>
    /// Selects which shared bundle PreloadAssetsLoadSharedDataCoroutine loads and which CityView_v2
    /// field receives it.
    /// </summary>
    private enum SharedBundleType {
        Buildings,
        Locations
    }

    /// <summary>
    /// Logs the start event and runs the whole sequence as a coroutine on this component, so its
    /// GameObject must stay active until the run ends.
    /// </summary>
    public void Preload(Action callback) {
        BackofficeTracker.FirebaseTrackLoadEvent("000", "main_start", string.Empty, string.Empty);
        CoreBase.Log("Start preloading");
        StartCoroutine(PreloadCoroutine(callback));
    }

    /// <summary>
    /// Runs the stages in order and exits quietly after any stage that leaves its output empty.
    /// Error dialogs are raised inside the stages, so callback runs only on full success. Counters
    /// and lists are reset first so that Preload can be called again after a failed run.
    /// </summary>
    private IEnumerator PreloadCoroutine(Action callback) {
        yield return null;
        _loadedCount = 0;
        _totalMemory = 0;
        _loadedMemory = 0;
        _currLoadingCount = 0;
        _errorFlag = false;

        if (_filesForLoading == null) {
            _filesForLoading = new List<FileDefinition>();
        } else {
            _filesForLoading.Clear();
        }

        Bundles.IsPreloadDone = false;
        _filesJson = null;

        // Each stage is started as its own coroutine and awaited with yield return, so the check
        // that follows sees the fields that stage set.
        var coroutine = StartCoroutine(LoadMainJsonCoroutine());
        yield return coroutine;

        if (_mainJson == null) {
            yield break;
        }

        coroutine = StartCoroutine(ParseMainJsonCoroutine());
        yield return coroutine;

        if (string.IsNullOrEmpty(_filesAssetUrl)) {
            yield break;
        }

        // The test is inclusive, so exactly 1,048,576 free bytes also stops the run.
        if (BundleCaching.BundleCache.GetDiskFreeSpace() <= 0x00100000) { // 1 MB
            _errorFlag = true;
            CoreBase.Game.FreeSpaceError(100);
            yield break;
        }

        if (!BundleCaching.BundleCache.Create()) {
            _errorFlag = true;
            CoreBase.Game.FreeSpaceError(100);
            yield break;
        }

        // Create can return before the cache finishes initialising. CheckVersion and the file list
        // load both use BundleCache.Instance, so they wait for IsReady.
        while (!BundleCache.Instance.IsReady) {
            yield return null;
        }

        // Runs after the cache is ready but before any bundle is fetched, so a version change can
        // wipe the cache folder before anything is read from it.
        CheckVersion();

        coroutine = StartCoroutine(LoadFilesAssetCoroutine());
        yield return coroutine;

        if (_filesJson == null) {
            yield break;
        }

        coroutine = StartCoroutine(RemoveUnusedAssetsCoroutine());
        yield return coroutine;

        coroutine = StartCoroutine(PreloadAssetsCoroutine());
        yield return coroutine;

        // Drops the large parsed structures before collecting garbage; this also happens when a
        // stage inside PreloadAssetsCoroutine failed.
        _filesForLoading = null;
        _mainJson = null;
        _filesJson = null;

        CoreBase.GCCollect();
        CoreBase.UnloadUnusedAssets();

        // Only PreloadAssetsLoadSharedDataCoroutine sets this flag, after the buildings bundle has
        // loaded; any earlier failure leaves it false and the callback is skipped.
        if (!Bundles.IsPreloadDone) {
            yield break;
        }

        callback();
    }

    /// <summary>
    /// Builds the platform-specific main.json URL, downloads it with WWW and parses it on a worker
    /// job into _mainJson, which stays null if the download fails.
    /// </summary>
    private IEnumerator LoadMainJsonCoroutine() {
        _mainJson = null;

        // URL = MainJsonRoot + optional version folder + platform folder + '/main.json'. For
        // example, root 'R/', version 1.4.2 and iOS with low textures give
        // 'R/versions/1.4.2/ios_pvrtc_low/main.json'.
        var mainJsonUrl = CoreBase.Params.MainJsonRoot;
        var version = string.Empty;
        // Without a version, the platform folder is appended directly to the root.
        if (CoreBase.Params.Version != null) {
            version = String.Format("versions/{0}.{1}.{2}", CoreBase.Params.Version.Major, CoreBase.Params.Version.Minor, CoreBase.Params.Version.Build);
        }

        mainJsonUrl += version;

        switch (Application.platform) {
            case RuntimePlatform.IPhonePlayer:
                mainJsonUrl += "/ios_pvrtc";
                if (CoreBase.Params.LowTexturesConfig) {
                    mainJsonUrl += "_low";
                }
                break;
            case RuntimePlatform.WebGLPlayer:
                mainJsonUrl += "/webgl";
                break;
            default:
				// On other platforms the TextureCompression setting names the folder. Values that
				// already start with 'and_', 'amz_' or 'ios_' (compared case-insensitively) are
				// used as given, and all others get 'and_' in front: 'ETC2' becomes '/and_ETC2',
				// while 'amz_etc' stays '/amz_etc'.
				string lowerCompressionString = CoreBase.Params.TextureCompression.ToLowerInvariant();
				bool compressionSpecified = lowerCompressionString.StartsWith("and_") ||
					lowerCompressionString.StartsWith("amz_") ||
					lowerCompressionString.StartsWith("ios_");
				if(compressionSpecified) {
					mainJsonUrl += "/" + CoreBase.Params.TextureCompression;
				}
				else {
					mainJsonUrl += "/and_" + CoreBase.Params.TextureCompression;
				}
                break;
        }

        mainJsonUrl += "/main.json";

        // Resets the load screen to a fresh, visible progress bar before the first download.
        Ngui.gui.LoadScreenPanel.Progress = 0;
        Ngui.gui.LoadScreenPanel.Text = string.Empty;
        Ngui.gui.LoadScreenPanel.ProgressVisible = true;
        Ngui.gui.LoadScreenPanel.WaitAnimationVisible = true;
        Ngui.gui.LoadScreenPanel.Color = Color.white;

        if (CoreBase.Params.IsDebug) {
            Ngui.gui.LoadScreenPanel.DebugText = "Downloading main.json";
        }

        yield return null;

        // Appends the current tick count as a query parameter so each request URL differs;
        // messages keep using the plain URL.
        var uniqueUrl = mainJsonUrl + "?hash=" + DateTime.UtcNow.Ticks;
        CoreBase.Log("Downloading main.json: {0}", uniqueUrl);
        // The WWW object is disposed when the using block ends, including the early yield break
        // after an error.
        using (WWW www = new WWW(uniqueUrl)) {
            yield return www;
            // A failed download leaves _mainJson null, so PreloadCoroutine stops after this stage.
            if (www.error != null) {
                CoreBase.LogWarning("WWW download:'{0}'.\nMain JSON: '{1}'", www.error, mainJsonUrl);
                CoreBase.Game.ConnectionError("Failed to load resources", string.Format("'{0}'.\nMain JSON: '{1}'", www.error, mainJsonUrl));
                BackofficeTracker.FirebaseTrackLoadEvent("020", "main_failed", string.Format("Failed to load resources '{0}'. Main JSON: '{1}'", www.error, mainJsonUrl), string.Empty);
                yield break;
            }

            CoreBase.Log("Parsing main.json");
            if (CoreBase.Params.IsDebug) {
                Ngui.gui.LoadScreenPanel.DebugText = "Parsing main.json";
            }

            yield return null;

            // The bytes are read into a local on the main thread, and the job captures only that
            // local, so the job never touches the WWW object.
            var www_bytes = www.bytes;

            var thread = ThreadHelper.CreateJob(() => {
                return JSON.Parse(www_bytes);
            });

            // Polls the job once per frame, which keeps the load screen updating while parsing
            // runs.
            while (!thread.IsDone) {
                yield return null;
            }

            // If parsing gives no JSONNode, the cast yields null and the run stops just as it does
            // for a failed download.
            _mainJson = thread.Result as JSONNode;

            Ngui.gui.LoadScreenPanel.IncrementStep(0.1f);
        }
    }

    /// <summary>
    /// Copies settings from _mainJson into static help, billing, rate and parameter holders, then
    /// reads the required 'cdn' and 'files' entries. Every early exit here (maintenance, quit,
    /// missing keys) stops the caller by leaving _filesAssetUrl empty.
    /// </summary>
    private IEnumerator ParseMainJsonCoroutine() {
        if (InAppBilling.instance != null) {
            InAppBilling.instance.IsProcessing = false;
        }

        // Cleared first so that any yield break below leaves both values empty.
        Bundles.RootPath = string.Empty;
        _filesAssetUrl = string.Empty;
        
        // Maintenance mode shows its panel and ends the run before any CDN setting is read.
        if (_mainJson.ContainsKey("maintenance")) {
            var _json = _mainJson["maintenance"];
            var _enabled = _json.ContainsKey("enabled") && _json["enabled"].AsBool;
            if (_enabled) {
                PanelManager.ShowMaintenance();
                yield break;
            }
        }

        if (_mainJson.ContainsKey("fbGroup")) {
            HelpBlock.FBGroupnUrl = _mainJson["fbGroup"].Value;
        }

        if (_mainJson.ContainsKey("helpRu")) {
            HelpBlock.HelpUrlRu = _mainJson["helpRu"].Value;
        }

        if (_mainJson.ContainsKey("helpEn")) {
            HelpBlock.HelpUrlEn = _mainJson["helpEn"].Value;
        }

        if (_mainJson.ContainsKey("supportEn")) {
            HelpBlock.QuestionUrlEn = _mainJson["supportEn"].Value;
        }

        if (_mainJson.ContainsKey("supportRu")) {
            HelpBlock.QuestionUrlRu = _mainJson["supportRu"].Value;
        }

        if (_mainJson.ContainsKey("bankUpdateTime")) {
            BankManager.TimeToRefreshAvailable = _mainJson["bankUpdateTime"].AsInt;
        }

        if (_mainJson.ContainsKey("supportTiketSystem")) {
            var supportTiketSystem = _mainJson["supportTiketSystem"];
            // The ticket system is switched on only when 'enabled' is true; a false value leaves
            // the existing setting as it was.
            if (supportTiketSystem.ContainsKey("enabled") && supportTiketSystem["enabled"].AsBool) {
                HelpBlock.SupportTiketSystemEnabled = supportTiketSystem["enabled"].AsBool;
                if (supportTiketSystem.ContainsKey("stsUrl")) {
                    HelpBlock.SupportTiketSystemUrl = supportTiketSystem["stsUrl"].Value;
                }
            }
        }

        if (_mainJson.ContainsKey("newHelpURL")) {
            HelpBlock.SetNewHelpURL(_mainJson["newHelpURL"]);
        }

        if (_mainJson.ContainsKey("newQuestionURL")) {
            HelpBlock.SetNewnewQuestionURL(_mainJson["newQuestionURL"]);
        }

        // An update prompt needs 'enabled' set to true plus both 'url' and 'required' keys. The
        // coroutine waits frame by frame while the dialog is open; declining the update continues
        // the run, and any other way of closing it quits the application.
        if (_mainJson.ContainsKey("update")) {
            var update = _mainJson["update"];
            if (update.ContainsKey("enabled") && update["enabled"].AsBool 
                && update.ContainsKey("url") && update.ContainsKey("required") && update["enabled"].AsBool) {
                PanelManager.ShowUpdate(update["url"], update["required"].AsBool);
                while (UpdateDialog.IsOpened) {
                    yield return new WaitForEndOfFrame();
                }
                
                if (UpdateDialog.IsNotUpdateClicked)
                {
                    yield return null;
                }
                else
                {
                    Application.Quit();
                    yield break;
                }
            }
        }

        yield return null;

        // Backslashes become forward slashes, so cdn\v2 turns into cdn/v2. An empty root raises a
        // connection error and leaves _filesAssetUrl empty, which ends the run.
        Bundles.RootPath = _mainJson["cdn"].Value.Replace('\\', '/');
        if (string.IsNullOrEmpty(Bundles.RootPath)) {
			CoreBase.Game.ConnectionError("Empty root CDN path", string.Empty);
            yield break;
        }
        yield return null;

        CoreBase.Log("CDN root : {0}", Bundles.RootPath);
        yield return null;

        // An empty file list URL ends the run the same way.
        _filesAssetUrl = _mainJson["files"].Value;
        if (string.IsNullOrEmpty(_filesAssetUrl)) {
			CoreBase.Game.ConnectionError("Empty asset file path", string.Empty);
            yield break;
        }
        yield return null;

        CoreBase.Log("Asset file path: {0}", _filesAssetUrl);
        yield return null;

        // if key "server" exists in main.json then we get ip and port from json
        if (_mainJson.ContainsKey("server")) {
            // Only the 'ip' and 'port' subkeys are read, and they replace the previously set
            // connection parameters.
            CoreBase.Params.Ip = _mainJson["server"]["ip"].Value;
            CoreBase.Params.Port = _mainJson["server"]["port"].AsInt;
        }

        // if key "brokenProfiles" exists in main.json then we store its settings
        if (_mainJson.ContainsKey("brokenProfiles")) {
            CoreBase.Params.BrokenProfiles = _mainJson["brokenProfiles"].AsArray;
        }

        // if key "rate" exists in main.json then we configure rate options
        if (_mainJson.ContainsKey("rate")) {
            // Each star rating maps to its own URL, taken from the 'stars' object under the keys
            // '1' to '5'.
            CoreBase.Params.RateUsEnabled = _mainJson["rate"]["enabled"].AsBool;
            RateUsContent.OneStarUrl = _mainJson["rate"]["stars"]["1"].Value;
            RateUsContent.TwoStarUrl = _mainJson["rate"]["stars"]["2"].Value;
            RateUsContent.ThreeStarUrl = _mainJson["rate"]["stars"]["3"].Value;
            RateUsContent.FourStarUrl = _mainJson["rate"]["stars"]["4"].Value;
            RateUsContent.FiveStarUrl = _mainJson["rate"]["stars"]["5"].Value;
        }

        if (_mainJson.ContainsKey("faq")) {
            var faqUrl = _mainJson["faq"].Value;
            // An empty 'faq' value keeps the previous FaqUrl.
            if (!string.IsNullOrEmpty(faqUrl)) {
                CoreBase.Params.FaqUrl = faqUrl;
            }
        }

        if (_mainJson.ContainsKey("termsOfUseVersion")) {
            CoreBase.Params.TermsOfUseVersion = _mainJson["termsOfUseVersion"].AsInt;
        }

        if (_mainJson.ContainsKey("termsOfUseUrl")) {
            CoreBase.Params.TermsOfUseUrl = _mainJson["termsOfUseUrl"];
        }

        if (_mainJson.ContainsKey("touShowingType")) {
            // The integer is cast straight to the enum, so values outside its defined members pass
            // through unchanged.
            CoreBase.Params.TermsOfUseShowingType = (TermsOfUseShowingType)_mainJson["touShowingType"].AsInt;
        }

		// A present but empty 'citySkin' resets the skin to 'default', and an absent key keeps the
		// current skin. The skin decides which 'resources/city/skin_<name>/' files are downloaded
		// even when they are not Required.
		if (_mainJson.ContainsKey("citySkin")) {
			if (!string.IsNullOrEmpty(_mainJson["citySkin"].Value)) {
				CoreBase.Params.CitySkin = _mainJson["citySkin"].Value;
			} else {
				CoreBase.Params.CitySkin = "default";
            }
        }

        CoreBase.LogWarning("Use faq url: {0}", CoreBase.Params.FaqUrl);

        yield return null;
    }

    /// <summary>
    /// Fetches the file list bundle through BundleCache, extracts its TextAsset and parses it on a
    /// worker job into _filesJson. Every failure path raises a dialog and leaves _filesJson null,
    /// which ends the run; an empty array counts as a failure too.
    /// </summary>
    private IEnumerator LoadFilesAssetCoroutine() {
        CoreBase.Log("Loading files asset");

		Bundle bundle = BundleCache.Instance.Get(_filesAssetUrl);
        bundle.Load(false);
        // Polled each frame until IsCreated; the error state is read only after that.
        while (!bundle.IsCreated) {
            yield return null;
        }

        if (bundle.IsError) {
            // Out-of-space errors get the free space dialog, and all other errors get the
            // connection dialog plus a tracked failure event.
            if (bundle.IsFreeSpaceError) {
                CoreBase.Game.FreeSpaceError(100);
                yield break;
            }
			CoreBase.LogWarning("WWW download:'{0}'.\nMD5Files JSON: '{1}'", bundle.Error, _filesAssetUrl);
			CoreBase.Game.ConnectionError("Failed to load resources", string.Format("'{0}'.\nMD5Files JSON: '{1}'", bundle.Error, _filesAssetUrl));
            BackofficeTracker.FirebaseTrackLoadEvent("020", "main_failed", string.Format("Failed to load resources '{0}'. Main JSON: '{1}'", bundle.Error, _filesAssetUrl), string.Empty);
            yield break;
        }

        if (bundle.Asset == null) {
			CoreBase.LogWarning("Empty MD5 file bundle: {0}", _filesAssetUrl);
			CoreBase.Game.ConnectionError("Failed to load resources", string.Format("Empty MD5 file bundle: {0}", _filesAssetUrl));
            BackofficeTracker.FirebaseTrackLoadEvent("020", "main_failed", string.Format("Failed to load resources '{0}'. Empty MD5 file bundle'", _filesAssetUrl), string.Empty);
            yield break;
        }

        yield return null;

        CoreBase.Log("Parsing files.json");

        if (CoreBase.Params.IsDebug) {
            Ngui.gui.LoadScreenPanel.DebugText = "Parsing files.json";
        }

        yield return null;

        // The 'as' cast yields null for a non-text main asset, and Unity's object truth test also
        // fails for a destroyed object; either case unloads the bundle and ends the run.
        var textAssets = bundle.Asset.mainAsset as TextAsset;
        if (!textAssets) {
            bundle.Unload(true);
			CoreBase.LogWarning("MD5 file bundle is not text asset: {0}", _filesAssetUrl);
			CoreBase.Game.ConnectionError("Failed to load resources", string.Format("MD5 file bundle is not text asset: {0}", _filesAssetUrl));
            BackofficeTracker.FirebaseTrackLoadEvent("020", "main_failed", string.Format("Failed to load resources '{0}'. MD5 file bundle is not text asset", _filesAssetUrl), string.Empty);
            yield break;
        }

        var assetContent = textAssets.bytes;

        // AsArray takes the top-level array; any other JSON shape is caught by the null-or-empty
        // test below.
        var thread = ThreadHelper.CreateJob(() => {
            return JSON.Parse(assetContent).AsArray;
        });

        while (!thread.IsDone) {
            yield return null;
        }
        // The bundle is unloaded only after the parse job has finished.
        bundle.Unload(true);
        yield return null;

        _filesJson = thread.Result as JSONArray;

        Ngui.gui.LoadScreenPanel.IncrementStep(0.2f);

        if (_filesJson == null || _filesJson.Count == 0) {
            _filesJson = null;
			CoreBase.LogWarning("Failed to parse MD5 file or MD5 file is empty:{0}", _filesAssetUrl);
			CoreBase.Game.ConnectionError("Failed to load resources", string.Format("Failed to parse MD5 file or MD5 file is empty:{0}", _filesAssetUrl));
            BackofficeTracker.FirebaseTrackLoadEvent("020", "main_failed", string.Format("Failed to load resources '{0}'. Failed to parse MD5 file or MD5 file is empty", _filesAssetUrl), string.Empty);
        } else {
            BackofficeTracker.FirebaseTrackLoadEvent("020", "main_success", string.Empty, string.Empty);
        }
    }

    /// <summary>
    /// Deletes cached bundles whose URL is missing from the file list but keeps the file list
    /// bundle itself. A set of URLs is built first so each cache entry is checked in constant time.
    /// With 10 or more removals, the whole Unity cache is also cleared.
    /// </summary>
    private IEnumerator RemoveUnusedAssetsCoroutine() {
		var dict = new Dictionary<string, bool>();
        for (var i = 0; i < _filesJson.Count; i++) {
			// Keys come from each entry's 'url' field, and duplicate URLs collapse into one key.
			dict[_filesJson[i]["url"].Value] = true;
        }
        yield return null;

		// Candidates are collected first and removed after the loop, so
		// BundleCache.Instance.Bundles is not changed while it is being enumerated.
		var bundlesToRemove = new List<Bundle>();
		var bundles = BundleCache.Instance.Bundles;
        var counter = 0;
        var removed = 0;
        foreach (var bundlePair in bundles) {
            // Yields after every 100th cache entry; with 350 entries it yields after the 100th,
            // 200th and 300th, which spreads the scan across frames.
            if (++counter%100 == 0) {
                yield return null;
            }

            var url = bundlePair.Key;
			if (dict.ContainsKey(url)) {
                continue;
            }

            // не удаляем md5-файл
            if (url.EndsWith("files.unity3d")) {
                continue;
            }

            bundlesToRemove.Add(bundlePair.Value);
        }
        yield return null;

        CoreBase.Log("RemoveUnusedAssetsCoroutine: {0}", bundlesToRemove.Count);
        for (var i = 0; i < bundlesToRemove.Count; i++) {
			var bundle = bundlesToRemove[i];
            CoreBase.Log("Remove asset: {0}", bundle);
            BundleCache.Instance.Remove(bundle);

            removed++;
            // Progress is removed/total, so the 3rd of 12 removals shows 0.25; the total is
            // nonzero because the loop body runs only when the list has items.
            var progress = removed/(float) bundlesToRemove.Count;
            Ngui.gui.LoadScreenPanel.SetProgress("Removing unused resources... ", progress);

            yield return null;
        }

        // 9 removals stop here, while 10 or more fall through to Caching.ClearCache and a
        // one-second wait.
        if (bundlesToRemove.Count < MAX_LOADING_COUNT) {
            yield break;
        }

        CoreBase.LogWarning("Clear cache!");
        Caching.ClearCache();

        yield return new WaitForSeconds(1f);
    }

    /// <summary>
    /// Compares the running build's Major.Minor.Build with the value stored under the
    /// 'BuildVersion' player pref, then records the new one. No stored value clears the bundle
    /// cache folder, '1.1.1' keeps the cache, and any other previous value only logs a warning.
    /// Nothing happens when Params.Version is null.
    /// </summary>
    private void CheckVersion() {
		if (CoreBase.Params.Version == null) {
			return;
		}
		// Formatted the same way as the version folder in LoadMainJsonCoroutine, e.g. '1.4.2'.
		string currentVersion = String.Format($"{ CoreBase.Params.Version.Major }.{ CoreBase.Params.Version.Minor }.{ CoreBase.Params.Version.Build }");
		string lastVersion = PlayerPrefs.GetString("BuildVersion", string.Empty);
		if (currentVersion != lastVersion) {
			switch (lastVersion) {
				case "":
					BundleCache.Instance.ClearCacheFolder();
					break;
				case "1.1.1":
					break;
				default:
					CoreBase.LogWarning("Strange version: lastVersion = {0}, currentVersion = {1}", lastVersion, currentVersion);
					break;
			}
			
			// Saved immediately, so the next launch sees this version even if a later stage fails.
			PlayerPrefs.SetString("BuildVersion", currentVersion);
			PlayerPrefs.Save();
		}
    }

    /// <summary>
    /// Converts bytes to megabytes of 1024 x 1024 bytes, so 3,145,728 bytes gives 3.0.
    /// </summary>
    private float BytesToMB(ulong bytes) {
        return bytes/(1024f*1024f);
    }

    /// <summary>
    /// Two-decimal text for log and tracking messages; 1,572,864 bytes gives 1.50.
    /// </summary>
    private string BytesToMBString(ulong bytes) {
        return BytesToMB(bytes).ToString("0.00");
    }

    /// <summary>
    /// Unknown enum values map to an empty string.
    /// </summary>
    private static string GetSharedDataUrl(SharedBundleType type) {
        switch (type) {
            case SharedBundleType.Buildings:
                return BUILDINGS_SHARED_DATA_URL;
            case SharedBundleType.Locations:
                return LOCATIONS_SHARED_DATA_URL;
            default:
                return string.Empty;
        }
    }

    /// <summary>
    /// Runs the CDN part of the sequence. It builds Bundles.Files, picks the files to download
    /// (only when writes are allowed), starts the dictionary download alongside, downloads the
    /// picked files and loads the buildings shared bundle. Each failure raises a connection or
    /// free-space error and returns; success reaches the caller only through Bundles.IsPreloadDone.
    /// </summary>
    private IEnumerator PreloadAssetsCoroutine() {
        BackofficeTracker.FirebaseTrackLoadEvent("030", "cdn_start", string.Empty, string.Empty);

        var coroutine = StartCoroutine(PreloadAssetsPrepareListCoroutine());
        yield return coroutine;

        if (_errorFlag) {
            CoreBase.Game.ConnectionError("Failed to load resources", "PreloadAssetsPrepareListCoroutine");
            BackofficeTracker.FirebaseTrackLoadEvent("060", "cdn_failed", "Failed to load resources. PreloadAssetsPrepareListCoroutine", string.Empty);
            yield break;
        }

        if (Bundles.Files == null || Bundles.Files.Count == 0) {
            CoreBase.Game.ConnectionError("Failed to load resources", "PreloadAssetsCoroutine(1)");
            BackofficeTracker.FirebaseTrackLoadEvent("060", "cdn_failed", "Failed to load resources. PreloadAssetsCoroutine(1)", string.Empty);
            yield break;
        }

        if (_filesJson == null || string.IsNullOrEmpty(Bundles.RootPath)) {
            CoreBase.Game.ConnectionError("Failed to load resources", "PreloadAssetsCoroutine(2)");
            BackofficeTracker.FirebaseTrackLoadEvent("060", "cdn_failed", "Failed to load resources. PreloadAssetsCoroutine(2)", string.Empty);
            yield break;
        }

        // Without write permissions no file is picked, _totalMemory stays 0 and the download step
        // below is skipped.
        if (CoreBase.Params.HaveWritePermissions) {
            coroutine = StartCoroutine(PreloadAssetsPrepareLoadingCoroutine());
            yield return coroutine;

            if (_errorFlag) {
                CoreBase.Game.ConnectionError("Failed to load resources", "PreloadAssetsPrepareLoadingCoroutine");
                BackofficeTracker.FirebaseTrackLoadEvent("060", "cdn_failed", "Failed to load resources. PreloadAssetsPrepareLoadingCoroutine", string.Empty);
                yield break;
            }
        }

        // preload dictionary
        StartDownloadDictionary();

        // The dictionary started above is not awaited here; it loads alongside the file downloads.
        if (_totalMemory > 0) {
            coroutine = StartCoroutine(PreloadAssetsLoadingCoroutine());
            yield return coroutine;
        }

        // After a download error the cache is still flushed before returning; LoadFileCoroutine
        // has already raised the dialog.
        if (_errorFlag) {
            BundleCache.Instance.Flush();
            yield break;
        }

        // preload shared data
        coroutine = StartCoroutine(PreloadAssetsLoadSharedDataCoroutine(SharedBundleType.Buildings));
        yield return coroutine;

        // A failed flush is reported as lack of disk space. It is checked before the shared data
        // error, so an out-of-space condition takes priority.
        if (!BundleCache.Instance.Flush()) {
            _errorFlag = true;
            CoreBase.Game.FreeSpaceError(100);
            yield break;
        }

        if (_errorFlag) {
            CoreBase.Game.ConnectionError("Failed to load resources", "PreloadAssetsLoadSharedDataCoroutine");
            BackofficeTracker.FirebaseTrackLoadEvent("060", "cdn_failed", "Failed to load resources. PreloadAssetsLoadSharedDataCoroutine", string.Empty);            
        } else {
            BackofficeTracker.FirebaseTrackLoadEvent("060", "cdn_success", string.Empty, string.Empty);
        }
    }

    /// <summary>
    /// Fills Bundles.Files from _filesJson on a worker job, keyed by each entry's 'file' value; a
    /// duplicate key is logged and the later entry replaces the earlier one.
    /// </summary>
    private IEnumerator PreloadAssetsPrepareListCoroutine() {
        _errorFlag = false;
        if (_filesJson == null) {
            CoreBase.LogError("_filesJson is null");
            _errorFlag = true;
            BackofficeTracker.FirebaseTrackLoadEvent("060", "cdn_failed", "filesJson is null", string.Empty);
            yield break;
        }
		// A fresh dictionary, sized to the entry count, is assigned before the job starts, so the
		// job and the later stages share one instance.
		Bundles.Files = new Dictionary<string, FileDefinition>(_filesJson.Count);

        CoreBase.Log("Composing CDN files download list");

        if (CoreBase.Params.IsDebug) {
            Ngui.gui.LoadScreenPanel.DebugText = "Composing CDN files download list";
        }

        yield return null;

        // The job writes Bundles.Files off the main thread, and the coroutine does not go on until
        // IsDone.
        var thread = ThreadHelper.CreateJob(() => {
            for (var i = 0; i < _filesJson.Count; i++) {
                var fileDefJson = _filesJson[i];
                FileDefinition fileDef = new FileDefinition(fileDefJson);

                // The JSON node becomes the string key through its implicit conversion to string.
                var url = fileDefJson["file"];
				if (Bundles.Files.ContainsKey(url)) {
                    CoreBase.LogWarning("Duplicated URL: {0}", url);
                }
				Bundles.Files[url] = fileDef;
            }
        });

        while (!thread.IsDone) {
            yield return null;
        }
    }

    /// <summary>
    /// Decides which files to download. An entry is picked when it is not the dictionary, not
    /// cached and not built in as a resource, and is either marked Required or lies under the
    /// current city skin folder. Picked files go to _filesForLoading and their sizes into
    /// _totalMemory. Afterwards the free disk space must be at least twice _totalMemory, or
    /// _errorFlag is set.
    /// </summary>
    private IEnumerator PreloadAssetsPrepareLoadingCoroutine() {
        _errorFlag = false;

        yield return null;

        // This stage moves the load screen from 0.2 to 0.6 in steps of 0.4 divided by the file
        // count; 200 files give 0.002 per file.
        var progress = 0.2f;
        var lastProgress = 20;
        var delta = 0.4f/_filesJson.Count;
        var searchDictionary = true;

        var currentCitySkinPattern = String.Format("resources/city/skin_{0}/", CoreBase.Params.CitySkin);

		foreach (KeyValuePair<string, FileDefinition> pair in Bundles.Files) {
            var fileDef = pair.Value; 

            if (fileDef == null || string.IsNullOrEmpty(fileDef.Url)) {
                CoreBase.LogWarning("Problem with fileDef. It is null: {0}", fileDef == null);
                continue;
            }

            // Only the first URL containing '.dictionary.export' is treated as the dictionary and
            // left out of the list; later matches are handled as ordinary files. The dictionary
            // itself is fetched by StartDownloadDictionary.
            var isDictionary = searchDictionary && fileDef.Url.Contains(".dictionary.export");
            if (isDictionary) {
                searchDictionary = false;
            }

            // Strips '.unity3d' to form a Resources path, so 'resources/ui/atlas.unity3d' becomes
            // 'resources/ui/atlas'; a TextAsset found there counts as built in and is not
            // downloaded. This load runs on the main thread for each entry.
            var internalInstance = Resources.Load(fileDef.Url.Replace(".unity3d", string.Empty)) as TextAsset;
            var isInternal = internalInstance != null;

            var isCached = BundleCache.Instance.IsCached(fileDef.Url);
            // With skin 'winter', 'resources/city/skin_winter/a.unity3d' is picked even when it is
            // not Required.
            var isCurrentCitySkin = fileDef.Url.StartsWith(currentCitySkinPattern);

            if (!isDictionary && !isCached && !isInternal) {
                if (fileDef.Required || isCurrentCitySkin) {
                    _filesForLoading.Add(fileDef);
                    _totalMemory += (ulong)fileDef.Size;
                }
            }

            progress += delta;

            // The UI update and the frame yield happen only when the integer percent has moved
            // more than 2 since the last update. At 0.002 per file, progress passes 23 percent
            // after about 15 files, so the screen updates roughly every 15 files.
            var curProgress = (int) (progress*100);
            if (curProgress - lastProgress <= 2) {
                continue;
            }

            lastProgress = curProgress;

            if (Ngui.gui != null && Ngui.gui.LoadScreenPanel != null) {
                Ngui.gui.LoadScreenPanel.IncrementStep(progress);
            }

            yield return null;
        }

		CoreBase.Log(String.Format("Total files: {0}. Files for loading: {1}. Total memory for loading: {2}", _filesJson.Count, _filesForLoading.Count, _totalMemory));

        var freeSpace = BundleCache.GetDiskFreeSpace();
        // Downloads need twice their size in free space. For 300 MB to fetch, 600 MB must be free,
        // and when space is short the dialog is given three times the size, 900 MB.
        if (_totalMemory > 0 && (2*_totalMemory > freeSpace)) {
            CoreBase.LogWarning("Not enough disk space for loading all content. You have : {0}. You need : 2x{1}.", BytesToMBString(freeSpace), BytesToMBString(_totalMemory));
            CoreBase.Game.FreeSpaceError((ulong)BytesToMB(3*_totalMemory));
            BackofficeTracker.FirebaseTrackLoadEvent("060", "cdn_failed", string.Format("Not enough disk space for loading all content.  You have : {0}. You need : 2x{1}.", BytesToMBString(freeSpace), BytesToMBString(_totalMemory)), string.Empty);
            _errorFlag = true;
        }
    }

    /// <summary>
    /// Starts one LoadFileCoroutine per picked file, with no more than MAX_LOADING_COUNT at once,
    /// then waits until _loadedCount reaches the list length. Both waits poll every 0.2 s, refresh
    /// the progress bar and quit as soon as _errorFlag is set.
    /// </summary>
    private IEnumerator PreloadAssetsLoadingCoroutine() {
        yield return null;

        var startTime = DateTime.Now;
        _minTime = float.MaxValue;
        _maxTime = float.MinValue;

        Ngui.gui.LoadScreenPanel.Color = Color.yellow;
        Ngui.gui.LoadScreenPanel.Progress = 0;
        Ngui.gui.LoadScreenPanel.Text = string.Empty;

        for (var i = 0; i < _filesForLoading.Count; i++) {
            if (_errorFlag) {
                yield break;
            }
            UpdateLoadingProgress(_loadedMemory, _totalMemory);

            // A slot frees up only when a download succeeds and decrements _currLoadingCount.
            while (_currLoadingCount >= MAX_LOADING_COUNT) {
                yield return new WaitForSeconds(0.2f);
                if (_errorFlag) {
                    yield break;
                }
                UpdateLoadingProgress(_loadedMemory, _totalMemory);
            }
            if (_errorFlag) {
                yield break;
            }

            var file = _filesForLoading[i];

            if (CoreBase.Params.IsDebugVerbose) {
                CoreBase.LogVerbose("Downloading {0}", file.Url);
                Ngui.gui.LoadScreenPanel.DebugText = "Downloading " + file.Url;
            }

            // Counted before the coroutine starts, so the limit check on the next pass already
            // includes this download.
            _currLoadingCount++;

            // Not awaited: downloads run side by side as coroutines on the main thread, so the
            // shared counters are updated without locking.
            StartCoroutine(LoadFileCoroutine(file.Url, file.Size));

            yield return null;
        }

        while (_loadedCount < _filesForLoading.Count) {
            UpdateLoadingProgress(_loadedMemory, _totalMemory);
            yield return new WaitForSeconds(0.2f);
            if (_errorFlag) {
                yield break;
            }
        }

        Ngui.gui.LoadScreenPanel.IncrementStep(0.6f);
        CoreBase.Log("Preloading done in {0} seconds. Min time {1:#.##}s. Max time {2:#.##}s", (DateTime.Now - startTime).TotalSeconds.ToString(), _minTime.ToString(), _maxTime.ToString());
    }

    /// <summary>
    /// Fraction of bytes received, so 150 MB of 600 MB shows 0.25. It is called only from the
    /// loading stage, which runs only when total is above zero.
    /// </summary>
    private void UpdateLoadingProgress(ulong loaded, ulong total) {
        var progress = loaded/(float) total;
        Ngui.gui.LoadScreenPanel.SetProgress("Updating resources... ", progress);
    }

    /// <summary>
    /// Downloads one bundle through BundleCache and keeps _loadedMemory in step with its progress.
    /// While running it counts LoadingProgress times size; on success it swaps that partial amount
    /// for the full size and frees a slot. Any error sets _errorFlag and raises a dialog, which
    /// stops the other downloads.
    /// </summary>
    private IEnumerator LoadFileCoroutine(string url, int size) {
        yield return null;

        var startTime = DateTime.Now;

        Bundle bundle = BundleCache.Instance.Get(url);        
        bundle.Load(true);

        int loadingProgress = 0;

        while (!bundle.IsLoaded) {
            // Another download has failed, so this one unloads its bundle and stops.
            if (_errorFlag) {
                bundle.Unload(false);
                yield break;
            }
            // Replaces the previous partial count with the new one, so each download adds only its
            // latest progress. With size 2,000,000, a progress of 0.25 and then 0.6 first adds
            // 500,000 and then 700,000 more, for 1,200,000 in total.
            _loadedMemory -= (ulong)loadingProgress;
            loadingProgress = (int)(bundle.LoadingProgress * size);
            _loadedMemory += (ulong)loadingProgress;

            yield return null;
        }

        // Removes the partial share before the outcome is handled; the success branch then adds
        // the full size.
        _loadedMemory -= (ulong)loadingProgress;

        var downloadSeconds = (DateTime.Now - startTime).TotalSeconds;
        if (downloadSeconds < _minTime) {
            _minTime = downloadSeconds;
        }
        if (downloadSeconds > _maxTime) {
            _maxTime = downloadSeconds;
        }
        CoreBase.LogVerbose("Download time {0:#.##}s for '{1}'\nMin time {2:#.##}s. Max time {3:#.##}s", downloadSeconds, url, _minTime, _maxTime);

        if (bundle.IsError) {
            if (bundle.IsFreeSpaceError) {
                _errorFlag = true;
                // Asks for three times the bytes still outstanding, in MB, so 200 MB left requests
                // 600 MB.
                CoreBase.Game.FreeSpaceError((ulong)BytesToMB(3 * (_totalMemory - _loadedMemory)));
            }
            CoreBase.LogWarning("WWW download:'{0}'.\nfile path: '{1}'", bundle.Error, url);
            _errorFlag = true;
            CoreBase.Game.ConnectionError("Failed to load resources", string.Format("file: '{0}'", url));
        } else {
            _currLoadingCount--;
            _loadedCount++;
            _loadedMemory += (ulong) size;
        }

        // Unload(false) runs on both the success and the error path.
        bundle.Unload(false);
    }

    /// <summary>
    /// Loads one shared bundle listed in Bundles.Files and hands it to CityView_v2 without
    /// unloading it. A missing locations entry is skipped, while a missing buildings entry sets
    /// _errorFlag. Success sets Bundles.IsPreloadDone, the only place that flag becomes true.
    /// </summary>
    private IEnumerator PreloadAssetsLoadSharedDataCoroutine(SharedBundleType type) {
        yield return null;
        // Reset on entry, so the caller's check afterwards reflects only this stage.
        _errorFlag = false;

        var url = GetSharedDataUrl(type);
        if (!Bundles.Files.ContainsKey(url)) {
            if (type == SharedBundleType.Locations) {
                yield break;
            }

            CoreBase.LogError("Can't file shared data item in Bundles list");
            _errorFlag = true;
            yield break;
        }

        var fileDef = Bundles.Files[url];
        Bundle bundle = BundleCache.Instance.Get(fileDef.Url);
        
		CoreBase.Log("Downloading or loading from cache skinned-atlas : {0}", bundle.Url);
		bundle.Load(false);
		while (!bundle.IsCreated) {
			yield return null;
		}
		CoreBase.Log("Downloading or loading from cache skinned-atlas : {0} finished", bundle.Url);
        
        // Load errors and empty assets raise the connection dialog but leave _errorFlag false.
        // Bundles.IsPreloadDone also stays false, which still keeps the preload callback from
        // running.
        if (bundle.IsError) {
            CoreBase.LogWarning("Failed download:'{0}'.\nUrl: '{1}'", bundle.Error, bundle.Url);
			CoreBase.Game.ConnectionError("Failed to load resources", string.Format("'{0}'.\nUrl: '{1}'", bundle.Error, bundle.Url));
            yield break;
        }
        if (bundle.Asset == null) {
			CoreBase.LogWarning("Empty asset:'{0}'.\nUrl: '{1}'", bundle.Error, bundle.Url);
			CoreBase.Game.ConnectionError("Failed to load resources", string.Format("Empty asset:'{0}'.\nUrl: '{1}'", bundle.Error, bundle.Url));
            yield break;
        }

        if (type == SharedBundleType.Buildings) {
            CityView_v2.Instance.SharedAssetsBundle = bundle;
        } else if (type == SharedBundleType.Locations) {
            CityView_v2.Instance.LocationsSharedAssetsBundle = bundle;
        }

        yield return null;

        if (CoreBase.Params.IsDebug) {
            Ngui.gui.LoadScreenPanel.DebugText = "Finish preloading";
        }

        Ngui.gui.LoadScreenPanel.Color = Color.white;
        Ngui.gui.LoadScreenPanel.IncrementStep(0.6f);

        yield return null;

        Bundles.IsPreloadDone = true;
    }

    /// <summary>
    /// Repeated calls while a load is running return at once because of _isDictionaryLoad. It
    /// clears the current dictionary, loads the text asset at DictionaryBundleUrl through
    /// Bundles.Configs and frees that asset. It then parses the bytes and fills the report bonus
    /// data on a worker job. The flag is cleared when the asset is missing or when parsing
    /// finishes.
    /// </summary>
    public void StartDownloadDictionary() {
        if (_isDictionaryLoad) {
            return;
        }
        CoreBase.Log("Download Dictionary");
        BackofficeTracker.FirebaseTrackLoadEvent("061", "dict_start", string.Empty, string.Empty);

        _isDictionaryLoad = true;

        // Readers see a null dictionary from here until parsing finishes; the old one is released
        // before the garbage collection.
        CoreBase.Game.Dictionary = null;
        CoreBase.GCCollect();

        Bundles.Configs.Load(new LoadWaiter<TextAsset> {
            Preload = false,
            sender = this,
            Callback = dictionary => {
                if (dictionary == null) {
                    CoreBase.LogWarning("Failed to load dictionary");
                    _isDictionaryLoad = false;
                    return;
                }

                CoreBase.Log("Parsing dictionary");
                var dictionaryBytes = dictionary.bytes;

                // The asset is unloaded as soon as its bytes are held in a local, before parsing
                // starts.
                Bundles.Configs.UnloadAsset(CoreBase.Params.DictionaryBundleUrl, UnloadType.Immediately);

                ThreadHelper.WaitJob(() => {
                    CoreBase.Game.Dictionary = new DictionaryInfo.Dictionary();
                    CoreBase.Game.Dictionary.Parse(ref dictionaryBytes);

                    // Report bonus data is filled in the same job right after parsing, so it
                    // always works from the new dictionary.
                    FillDependentData();
                }, () => {
                    CoreBase.Log("Dictionary parsed");
                    _isDictionaryLoad = false;
                });
            }
        }, CoreBase.Params.DictionaryBundleUrl, false, 1);
    }

    /// <summary>
    /// Polls each frame until no dictionary load is in flight, then sets _errorFlag when no
    /// dictionary exists. It shares _errorFlag with the preload stages and resets it on entry.
    /// </summary>
    public IEnumerator WaitDownloadDictionaryCoroutine() {
        _errorFlag = false;
        while (_isDictionaryLoad) {
            yield return null;
        }

        if (CoreBase.Game.Dictionary == null) {
            _errorFlag = true;
            BackofficeTracker.FirebaseTrackLoadEvent("064", "dict_failed", "Dictionary is null", string.Empty);
        }
    }

    /// <summary>
    /// Called from the dictionary parse job after CoreBase.Game.Dictionary has been replaced and
    /// parsed.
    /// </summary>
    private static void FillDependentData() {
        ReportBonusHelper.FillAll();   
    }
}
