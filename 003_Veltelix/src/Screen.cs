/*
 * Wraps UnityEngine.Screen with cached pixel sizes and safe-area data. The safe-area shape comes
 * from a ScreenDataProvider and the live UI offsets come from the active IScreenSafeAreaManager.
 * height subtracts the manager's current top and bottom UI offsets, while width and the native
 * sizes return the raw cached values. With no manager created yet, every offset and safe-area size
 * reads as zero. The cache refreshes only through InvalidateScreenSizeCache, which Unity also
 * calls before the first scene loads.
 */
using UnityEngine;
using ScreenDataProviders;

public static class Screen
{
    private static int _cachedScreenWidth;
    private static int _cachedScreenHeight;
    private static readonly ScreenDataProvider _provider;

    /// <summary>
    /// The sizes are cached before the provider is built, because the provider's constructor reads
    /// nativeWidth and nativeHeight. The provider is always the Android one; off Android its
    /// constructor returns early and it behaves like the base provider.
    /// </summary>
    static Screen()
    {
        _cachedScreenWidth = UnityEngine.Screen.width;
        _cachedScreenHeight = UnityEngine.Screen.height;
        _provider = new AndroidScreenDataProvider();
        InvalidateScreenSizeCache();
    }

    /// <summary>
    /// Also runs automatically before the first scene loads. Callers must call it again after a
    /// resolution change, or width and height stay stale.
    /// </summary>
    [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.BeforeSceneLoad)]
    public static void InvalidateScreenSizeCache()
    {
        _cachedScreenWidth = UnityEngine.Screen.width;
        _cachedScreenHeight = UnityEngine.Screen.height;
    }

    public static int width
    {
        get { return _cachedScreenWidth; }
    }

    public static int height
    {
        // Example: with a cached height of 2340, a top offset of 80 and a bottom offset of 40,
        // height is 2220.
        get { return _cachedScreenHeight - bottomOffset - topOffset; }
    }
        
    public static int nativeWidth
    {
        get { return _cachedScreenWidth; }
    }

    public static int nativeHeight
    {
        get { return _cachedScreenHeight; }
    }

    public static int sleepTimeout
    {
        get { return UnityEngine.Screen.sleepTimeout; }
        set { UnityEngine.Screen.sleepTimeout = value; }
    }

    public static float dpi
    {
        get { return UnityEngine.Screen.dpi; }
    }

    public static IScreenSafeAreaManager activeSafeAreaManager { get; private set; }

    public static int topOffset
    {
        get { return activeSafeAreaManager != null ? activeSafeAreaManager.CurrentTopUiOffset : 0; }
    }

    public static int bottomOffset
    {
        get { return activeSafeAreaManager != null ? activeSafeAreaManager.CurrentBottomUiOffset : 0; }
    }

    public static int topSafeAreaSize
    {
        get { return activeSafeAreaManager != null ? activeSafeAreaManager.TopSafeAreaSize : 0; }
    }

    public static int bottomSafeAreaSize
    {
        get { return activeSafeAreaManager != null ? activeSafeAreaManager.BottomSafeAreaSize : 0; }
    }

    public static bool HasSafeArea()
    {
        return _provider.HasSafeArea();
    }

    public static Rect GetSafeArea()
    {
        return _provider.GetSafeArea();
    }

    public static IScreenSafeAreaManager CreateSafeAreaManager()
    {
        // Any previous manager is destroyed before being replaced, so only the newest one is live
        // and earlier references to it should not be used.
        if (activeSafeAreaManager != null)
            activeSafeAreaManager.Destroy();

        activeSafeAreaManager = _provider.CreateSafeAreaManager();
        return activeSafeAreaManager;
    }
}
