/*
 * Holds the global bundle configuration and loading switch, and creates on first access one
 * GameObject per loader with its component attached. Files maps normalized paths to definitions
 * whose Url AssetsLoader downloads, AllowLoad gates loads in progress, and RootPath is mirrored to
 * BundleCache. Clean and FlushUnloading pass the same call on to the loaders.
 */
using System.Collections.Generic;
using BundleCaching;
using UnityEngine;

/// <summary>
/// Bundles configuration source
/// </summary>
public class Bundles {
    public static bool IsPreloadDone = false;
    /// <summary>
    /// Keys are "resources/..." paths with forward slashes, as AssetsLoader builds them; while
    /// null, AssetsLoader.Load ignores every request.
    /// </summary>
    public static Dictionary<string, FileDefinition> Files; //Global configuration source
    private static string _rootPath = string.Empty;
    /// <summary>
    /// Setting also updates BundleCache.RootUrlPath, so assign through this property to keep both
    /// equal.
    /// </summary>
    public static string RootPath {
        get { return _rootPath; }
        set {
            _rootPath = value;
            BundleCache.RootUrlPath = _rootPath;
        }
    }

    /// <summary>
    /// Checked by load coroutines before and during a download; when false they end and give
    /// waiters default values.
    /// </summary>
    public static bool AllowLoad { get; set; }

    /// <summary>
    /// Since Waiters is static per T, this counts loads by any loader of the listed types.
    /// </summary>
    public static bool LoadingInProgress {
        get {
            return AssetsLoader<Sprite>.Waiters.Count > 0 ||
                  AssetsLoader<TextAsset>.Waiters.Count > 0 ||
                  AssetsLoader<Sprite[]>.Waiters.Count > 0 ||
                  AssetsLoader<AudioClip>.Waiters.Count > 0 ||
                  AssetsLoader<Texture2D>.Waiters.Count > 0;
        }
    }

    //Loaders singletones
    private static SoundsLoader _soundsLoader;
    /// <summary>
    /// Created lazily; Unity's overloaded null check also recreates it after its GameObject was
    /// destroyed.
    /// </summary>
    public static SoundsLoader Sounds {
        get {
            if (_soundsLoader == null) {
                var go = new GameObject("SoundsLoader");
                go.transform.position.Set(0, 0, 0);
                _soundsLoader = go.AddComponent<SoundsLoader>();
            }
            return _soundsLoader;
        }
    }

    private static SpriteSheetLoader _animationsLoader;
    public static SpriteSheetLoader Animations {
        get {
            if (_animationsLoader == null) {
                var go = new GameObject("AnimationsLoader");
                go.transform.position.Set(0, 0, 0);
                _animationsLoader = go.AddComponent<SpriteSheetLoader>();
            }
            return _animationsLoader;
        }
    }

    private static SpriteSheetLoader _atlasesLoader;
    public static SpriteSheetLoader Atlases {
        get {
            if (_atlasesLoader == null) {
                var go = new GameObject("AtlasesLoader");
                go.transform.position.Set(0, 0, 0);
                _atlasesLoader = go.AddComponent<SpriteSheetLoader>();
            }
            return _atlasesLoader;
        }
    }

    private static SpritesLoader _spritesLoader;
    public static SpritesLoader Sprites {
        get {
            if (_spritesLoader == null) {
                var go = new GameObject("SpritesLoader");
                go.transform.position.Set(0, 0, 0);
                _spritesLoader = go.AddComponent<SpritesLoader>();
            }
            return _spritesLoader;
        }
    }

    private static ConfigsLoader _configsLoader;
    public static ConfigsLoader Configs {
        get {
            if (_configsLoader == null) {
                var go = new GameObject("ConfigsLoader");
                go.transform.position.Set(0, 0, 0);
                _configsLoader = go.AddComponent<ConfigsLoader>();
            }
            return _configsLoader;
        }
    }

    private static TexturesLoader _texturesLoader;
    public static TexturesLoader Textures {
        get {
            if (_texturesLoader == null) {
                var go = new GameObject("TexturesLoader");
                go.transform.position.Set(0, 0, 0);
                _texturesLoader = go.AddComponent<TexturesLoader>();
            }
            return _texturesLoader;
        }
    }

    private static PrefabsLoader _prefabsLoader;
    public static PrefabsLoader Prefabs {
        get {
            if (_prefabsLoader == null) {
                var go = new GameObject("PrefabsLoader");
                go.transform.position.Set(0, 0, 0);
                _prefabsLoader = go.AddComponent<PrefabsLoader>();
            }
            return _prefabsLoader;
        }
    }

    private static BundlesPreloader _preloader;

    public static BundlesPreloader Preloader {
        get {
            if (_preloader == null) {
                var go = new GameObject("Preloader");
                go.transform.position.Set(0, 0, 0);
                _preloader = go.AddComponent<BundlesPreloader>();
            }

            return _preloader;
        }
    }

    /// <summary>
    /// This method clears loaders.
    /// </summary>
    public static void Clean() {
        AllowLoad = false;
        Sounds.Clean();
        Animations.Clean();
        Sprites.Clean();
        Configs.Clean();
        Textures.Clean();
        Prefabs.Clean();
        Helper.StopWait("AssetsLoader.Unload");
        CoreBase.GCCollect();
        CoreBase.UnloadUnusedAssets();
    }

    /// <summary>
    /// Forces pending timed removals in the listed loaders without waiting for their timeouts.
    /// </summary>
    public static void FlushUnloading() {
        Sounds.FlushUnloading();
        Animations.FlushUnloading();
        Sprites.FlushUnloading();
        Configs.FlushUnloading();
        Textures.FlushUnloading();
        Prefabs.FlushUnloading();
    }
}
