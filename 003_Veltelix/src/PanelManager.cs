/*
 * Keeps every open screen in one ordered list, bottom first and active last. It drives how full
 * panels, and the dialogs layered over them, are opened, hidden, recreated and cleaned. It also
 * derives the UI scale and the viewport sizes from the screen width and the safe-area manager, and
 * builds battle-report scrolls. OpenPanel appends a panel, blocks input and further opens, and
 * finishes in OpenPanelCallback a few frames or seconds later. At that point panels covered by a
 * new full panel are cleaned but left in the list. BackInternal and CloseInternal take panels out,
 * recreate any uncreated panels that come back into view, and clean the closed panel now or after
 * a frame delay. The list, PanelCount, IsPanelOpening and UICamera.ProcessEvents are shared by all
 * these paths. Init must run after Awake because it uses the safe-area manager that Awake creates.
 * The many static Open and Show methods only pack a PanelData and call OpenPanel on Instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.Serialization;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using Braredex.Vikings.Server.API.User;
using Data;
using Assets.Scripts.NGUIScripts.Dynamic.Panels.DailyLoginBonusPanel;

/// <summary>
/// ExecuteInEditMode makes Unity run Awake, Update and LateUpdate in the editor as well, so the
/// scale and the per-frame events are also computed outside play mode.
/// </summary>
[ExecuteInEditMode]
public class PanelManager : MonoBehaviour
{
    /// <summary>
    /// Frames that OpenPanel waits between creating a panel and running OpenPanelCallback when
    /// openDelay is negative. It is static, so one change affects every later open.
    /// </summary>
    public static int DefaultControlShowFrameDelay = 2;
    /// <summary>
    /// Frames that the back and close paths wait, after taking a panel out of the list, before
    /// CleanPanel runs on it. This gives the panels below time to be toggled or recreated first.
    /// </summary>
    public static int DefaultControlHideFrameDelay = 2;

    /// <summary>
    /// Resolved once when the class is first used, then shared by the static mail report builders
    /// and by MailReportResult.ToggleDetails.
    /// </summary>
    protected static MailReportHelper mailReportHelper = IoCSetup.Resolve<MailReportHelper>();

    /// <summary>
    /// Panel stack: index 0 is the bottom and the last entry is ActivePanel. Entries can stay
    /// listed after Clean has been called on them (see CleanInvisiblePanels). Such panels report
    /// IsCreated false and are created again by BackInternal or CloseInternal when they come back
    /// into view.
    /// </summary>
    private readonly List<DynamicPanel> _panels = new List<DynamicPanel>();

    /// <summary>
    /// Height of the top bar in game units, the 768-wide space. GamePanelHeight subtracts it
    /// directly, while NativePanelHeight first multiplies it by Scale to get pixels. The Range
    /// attribute only limits the inspector slider.
    /// </summary>
    [Range(0, 200)]
    public int UpPanelHeight = 54;
    [Range(0, 200)]
    public int LargeUpPanelHeight = 145;
    [Range(0, 200)]
    public int OutdoorUpPanelHeight = 135;
    [Range(0, 200)]
    public int OutdoorFullscreenUpPanelHeight = 84;
    /// <summary>
    /// Serialized under its earlier field name through FormerlySerializedAs, so scenes saved with
    /// the old public field keep their value. It is read only through BottomPanelHeight, which may
    /// add the bottom safe-area offset.
    /// </summary>
    [Range(0, 200)]
    [SerializeField] [FormerlySerializedAs("BottomPanelHeight")] private int _bottomPanelHeight = 118;

    /// <summary>
    /// Every character from code 1 to 255 in order. It is built in Awake and requested in each font
    /// of RebuildFonts.
    /// </summary>
    private string _requestString;
    /// <summary>
    /// Last screen width and native viewport height seen by UpdateScale. Both start at 0, so the
    /// first UpdateScale after the screen reports a non-zero size recalculates the scale.
    /// </summary>
    private int _width;
    private int _height;
    /// <summary>
    /// Time.frameCount of the last frame that raised FrameUpdate or FrameLateUpdate. Each event
    /// therefore fires at most once per frame, even if Update or LateUpdate runs more than once in
    /// that frame.
    /// </summary>
    private int _frameUpdateCount;
    private int _frameLateUpdateCount;

    /// <summary>
    /// Reference width of the UI coordinate space. Scale is the screen width divided by this, so a
    /// 1536-pixel-wide screen gives 2.0, and every game-unit height is a pixel height divided by
    /// Scale.
    /// </summary>
    public const int BaseWidth = 768;
    /// <summary>
    /// Set by the constructor, so the most recently constructed PanelManager is the one that every
    /// static helper uses.
    /// </summary>
    public static PanelManager Instance { get; private set; }
    /// <summary>
    /// When true, panels close and open through CloseTween and OpenTween, and input is re-enabled
    /// from the tween callbacks. It also turns on the guard that keeps an unclicked
    /// ConnectionErrorDialog from being backed out.
    /// </summary>
    public bool EnableShowTween = false;

    /// <summary>
    /// Added to the y of GamePanelRect, which otherwise starts at -UpPanelHeight.
    /// </summary>
    [Range(0, 50)]
    public int UpPanelOffset = 0;
    /// <summary>
    /// Its transform receives the uniform Scale in UpdateGUIScale, so everything placed under it is
    /// sized from the 768-wide layout.
    /// </summary>
    public GameObject BaseNguiObject;
    public GameObject UpPanel;
    public GameObject BottomPanel;
    /// <summary>
    /// Fonts whose glyphs for character codes 1 to 255 are requested in Awake. Leave it null to
    /// skip the request.
    /// </summary>
    public Font[] RebuildFonts;
    /// <summary>
    /// Found by the PanelsRoot tag in Awake, and stays null when no object carries that tag.
    /// UpdatePanelsWithLoadScreen switches its active state.
    /// </summary>
    public Transform PanelsRoot { get; private set; }
    /// <summary>
    /// Pixels per game unit. It starts at 1 from the constructor and is recomputed from the screen
    /// width by UpdateGUIScale. The pixel and game-unit properties below divide or multiply by it.
    /// </summary>
    public float Scale { get; private set; }
    /// <summary>
    /// Created in Awake and cleared in OnDestroy. Some properties fall back to plain values when it
    /// is null. TopOffset, BottomOffset, BottomSafeAreaOffset and OutdoorFullscreen use it without
    /// a null check.
    /// </summary>
    public IScreenSafeAreaManager ScreenSafeArea { get; private set; }

    /// <summary>
    /// Subscribed by Init to the load screen's VisibleChanged event. It re-evaluates which panels
    /// may show while the load screen is up or after it goes.
    /// </summary>
    private void LoadscreenVisibleChangedHandler()
    {
        UpdatePanelsWithLoadScreen();
    }

    /// <summary>
    /// Keeps the panels root in step with the load screen. With the load screen up in fast mode
    /// nothing changes. With the load screen hidden the root is activated, and every created panel
    /// is refreshed only if the root had been inactive. With the load screen shown the root stays
    /// active only when some listed panel is Topmost.
    /// </summary>
    private void UpdatePanelsWithLoadScreen()
    {
        if (Ngui.gui.LoadScreenPanel.Visible && CoreBase.Game.IsFast)
        {
            return;
        }
        if (!Ngui.gui.LoadScreenPanel.Visible)
        {
            // Read before SetActive so the code knows whether the panels were hidden. If the root
            // was already active the panels are current and need no refresh.
            var isInactive = !PanelsRoot.gameObject.activeInHierarchy;
            PanelsRoot.gameObject.SetActive(true);
            if (!isInactive)
            {
                return;
            }
            foreach (DynamicPanel panel in _panels)
            {
                // Cleaned panels stay listed but are skipped here, since they have no objects left
                // to update.
                if (panel == null || !panel.IsCreated)
                {
                    continue;
                }
                panel.Update();
            }
        }
        else
        {
            // Example: with the stack [City, Settings] and neither Topmost, the root is hidden
            // under the load screen. If Settings is Topmost the root stays active, so it shows
            // above the load screen. The loop stops at the first Topmost panel found from the
            // bottom.
            bool isTopmost = false;
            foreach (DynamicPanel panel in _panels)
            {
                if (panel == null)
                {
                    continue;
                }
                isTopmost |= panel.Topmost;
                if (isTopmost)
                {
                    break;
                }
            }
            PanelsRoot.gameObject.SetActive(isTopmost);
        }
    }

    /// <summary>
    /// Returns the panel directly below the given one. It returns null when the panel is at the
    /// bottom or not in the stack, since IndexOf then gives 0 or -1.
    /// </summary>
    public DynamicPanel GetPrevSiblingPanel(DynamicPanel panel)
    {
        var index = _panels.IndexOf(panel);
        if (index <= 0)
        {
            return null;
        }
        return _panels[index - 1];
    }

    /// <summary>
    /// Index into the stack counted from the bottom. An out-of-range index gives null rather than
    /// an exception.
    /// </summary>
    public DynamicPanel GetPanel(int index)
    {
        if (index < 0 || index >= _panels.Count)
        {
            return null;
        }
        return _panels[index];
    }

    /// <summary>
    /// Scans from the bottom, so with two matching panels the lower one is returned. The is test
    /// also matches subclasses of T.
    /// </summary>
    public T GetPanel<T>() where T : DynamicPanel
    {
        for (var i = 0; i < _panels.Count; i++)
        {
            if (_panels[i] is T)
            {
                return _panels[i] as T;
            }
        }
        return null;
    }

    /// <summary>
    /// Second panel from the top, or null when fewer than two panels are open.
    /// </summary>
    public DynamicPanel GetPrevPanel()
    {
        return _panels.Count > 1 ? _panels[_panels.Count - 2] : null;
    }

    public int GetPanelsCount()
    {
        return _panels.Count;
    }

    /// <summary>
    /// Creates and shows a panel of the given type. The request is dropped while another open is
    /// pending, or while the view is switching after the game has started. Otherwise the panel is
    /// appended, created with data, and finished in OpenPanelCallback. That happens after
    /// DefaultControlShowFrameDelay frames, or after openDelay seconds when openDelay is zero or
    /// more.
    /// </summary>
    public void OpenPanel(Type panelType, PanelData data = null, float openDelay = -1f)
    {
        CoreBase.LogVerbose(
            "PanelManager.OpenPanel: type={0}, isOpening={1}, View.IsSwitching={2}, Game.IsStarted={3}",
            panelType, IsPanelOpening, ViewSwitcher.Instance.IsSwitching, CoreBase.Game.IsStarted);
        // IsPanelOpening is cleared only in OpenPanelCallback, or directly by ShowError and
        // ShowBannedAlert. A second open within the same few frames is therefore ignored, not
        // queued.
        if (IsPanelOpening || (ViewSwitcher.Instance.IsSwitching && CoreBase.Game.IsStarted))
        {
            return;
        }
        // Done before the panel is created, so march tracking and the on-screen keyboard do not
        // stay active under it.
        KingdomView_v2.ToggleOffMarchTracking();
        KeyboardWrapper.Instance.Hide();
        // The container builds the instance, so the types returned by IoCSetup.ResolveType decide
        // the concrete class. A type that is not a DynamicPanel gives null, which is logged and
        // stops the open.
        var panel = SimpleIoC.Container.CreateInstance(panelType) as DynamicPanel;
        if (panel == null)
        {
            CoreBase.LogError("Failed to create panel instance: {0}", panelType);
            return;
        }

        // Input stays off until OpenPanelCallback or PanelTweenOpenHandler turns it back on, so
        // taps made while the panel is being created are not processed.
        UICamera.ProcessEvents = false;
        // A default PanelData guarantees that every listed panel has non-null Data.
        // IsAnyAllianceCityPanelVisible and BackInternal read Data without a check.
        if (data == null)
        {
            data = new PanelData();
        }
        // Topmost is overridden only when the caller set it; otherwise the panel keeps its own
        // default.
        if (data.Topmost.HasValue)
        {
            panel.Topmost = data.Topmost.Value;
        }
        IsPanelOpening = true;
        // PanelCount is incremented here but decremented as soon as a close starts, so it can
        // differ from GetPanelsCount. Example: with two panels open and PanelCount 2, the new
        // panel gets OrderIndex 3.
        PanelCount++;
        // Appended before UpdatePanelsWithLoadScreen, so a Topmost new panel already keeps the
        // root active while the load screen is up.
        _panels.Add(panel);
        panel.OrderIndex = PanelCount;
        UpdatePanelsWithLoadScreen();
        // The flag tells listeners whether the scene will stay visible after the change. It is
        // true only for a dialog opened while the scene is visible, and false for any full panel.
        FirePanelWillChange(panel is DynamicDialog && IsSceneVisible);
        // Left on while the panel builds. OpenPanelCallback turns it off again, but only for
        // non-dialog panels.
        UIPanel.CacheFind = true;
        panel.Create(data);
        // A negative openDelay, the default -1, selects the frame-based wait. An openDelay of 0 or
        // more is a wait in seconds.
        if (openDelay < 0f)
        {
            Helper.WaitFrame(DefaultControlShowFrameDelay, () => OpenPanelCallback(panel));
        }
        else
        {
            Helper.Wait(openDelay, () => OpenPanelCallback(panel));
        }
    }

    /// <summary>
    /// Raises OutdoorFullscreenChanged before the safe-area manager updates its offsets, so
    /// listeners see the new mode first. ScreenSafeArea must exist when this is called.
    /// </summary>
    public void OutdoorFullscreen(bool isFullscreen, bool forced)
    {
        if (OutdoorFullscreenChanged != null)
        {
            OutdoorFullscreenChanged(isFullscreen, forced);
        }
        ScreenSafeArea.UpdateOffsetVisibility(isFullscreen, forced);
    }

    /// <summary>
    /// Call after Awake, which creates ScreenSafeArea. It subscribes to load-screen visibility,
    /// applies the current load-screen state once, and makes sure the safe-area manager is
    /// initialized.
    /// </summary>
    public void Init()
    {
        Ngui.gui.LoadScreenPanel.VisibleChanged += LoadscreenVisibleChangedHandler;
        UpdatePanelsWithLoadScreen();
        ScreenSafeArea.EnsureInitialized();
    }

    /// <summary>
    /// Raised from UpdateScale whenever the screen width or the native viewport height changes.
    /// </summary>
    public event EmptyHandler ScreenSizeChanged;
    /// <summary>
    /// Raised from Update at most once per frame, after the scale has been checked.
    /// </summary>
    public event EmptyHandler FrameUpdate;
    public event EmptyHandler FrameLateUpdate;
    /// <summary>
    /// Raised once by CloseAllInternal when its closing loop ends, even if a ConnectionErrorDialog
    /// was left open.
    /// </summary>
    public event EmptyHandler PanelAllClosed;
    /// <summary>
    /// PanelOpened fires when a panel becomes visible, including panels recreated after a back or
    /// close. PanelClosed fires from CleanPanel, and also for panels that CleanInvisiblePanels
    /// cleans while they stay listed.
    /// </summary>
    public event ParameterHandler<DynamicControl> PanelOpened;
    public event ParameterHandler<DynamicControl> PanelClosed;
    public event Parameter2Handler<bool, bool> OutdoorFullscreenChanged;
    /// <summary>
    /// Raised before a panel is added or removed, with whether the scene behind the panels will be
    /// visible afterwards.
    /// </summary>
    public event ParameterHandler<bool> PanelWillChange;
    /// <summary>
    /// Raised only by a user back (BackInternal with back true), and only when at least one panel
    /// is open.
    /// </summary>
    public event EmptyHandler BackPressed;

    /// <summary>
    /// Bottom bar height in game units. When the safe-area manager resizes the viewport by the
    /// bottom offset, the bar needs no extra room; otherwise the bottom safe area is added.
    /// Example: 118 plus a 68-pixel safe area at Scale 1.40625 adds 48, giving 166.
    /// </summary>
    public int BottomPanelHeight
    {
        get
        {
            if (ScreenSafeArea == null)
            {
                return _bottomPanelHeight;
            }
            return ScreenSafeArea.AllowViewportResizingByBottomOffset ? 
                _bottomPanelHeight : _bottomPanelHeight + BottomSafeAreaOffset;
        }
    }

    public int BottomSafeAreaOffset
    {
        get
        {
            // Converts pixels to game units, truncated. For example, 68 pixels at Scale 1.40625 is
            // 48.36, which gives 48.
            return (int)(ScreenSafeArea.BottomSafeAreaSize / Scale);
        }
    }

    public int NativeHeight
    {
        get
        {
            // Full native pixel height, with no safe areas subtracted.
            return Screen.nativeHeight;
        }
    }

    /// <summary>
    /// Pixel height left after removing the safe areas that the manager lets shrink the viewport.
    /// Example: a native height of 2436 with top 132 and bottom 102 both allowed gives 2202. With
    /// only the top allowed it gives 2304.
    /// </summary>
    public int NativeViewportHeight
    {
        get
        {
            var height = NativeHeight;
            if (ScreenSafeArea == null)
            {
                return height;
            }
            if (ScreenSafeArea.AllowViewportResizingByTopOffset)
            {
                height -= ScreenSafeArea.TopSafeAreaSize;
            }
            if (ScreenSafeArea.AllowViewportResizingByBottomOffset)
            {
                height -= ScreenSafeArea.BottomSafeAreaSize;
            }
            return height;
        }
    }

    public int NativePanelHeight
    {
        get
        {
            // Pixels below the top bar. UpPanelHeight is in game units, so it is scaled first.
            // Example: viewport 2202, UpPanelHeight 54 and Scale 1.5 give 2202 - 81 = 2121.
            return NativeViewportHeight - (int)(UpPanelHeight*Scale);
        }
    }

    public int GameHeight
    {
        get
        {
            // Native pixel height in game units. Example: 1334 pixels at Scale 0.9765625 (a
            // 750-wide screen) gives 1366.
            return (int)(Screen.nativeHeight/Scale);
        }
    }

    public int GameTopOffset
    {
        get
        {
            // UI offset currently applied by the safe-area manager, or 0 when there is no manager.
            return ScreenSafeArea != null ? ScreenSafeArea.CurrentTopUiOffset : 0;
        }
    }

    public int GameBottomOffset
    {
        get
        {
            return ScreenSafeArea != null ? ScreenSafeArea.CurrentBottomUiOffset : 0;
        }
    }

    /// <summary>
    /// Game-unit height usable by panels. When a full panel, not a dialog, is on top, a safe area
    /// is reserved anyway if its current UI offset is 0 and it may resize the viewport. Example:
    /// GameHeight 1366, both offsets 0, safe areas of 88 and 68 pixels both allowed, Scale 1.5:
    /// 1366 - 156/1.5 = 1262.
    /// </summary>
    public int GameViewportHeight
    {
        get
        {
            if (ScreenSafeArea == null)
            {
                return GameHeight;
            }
            var top = GameTopOffset;
            var bottom = GameBottomOffset;
            var topSafeArea = ScreenSafeArea.TopSafeAreaSize;
            var bottomSafeArea = ScreenSafeArea.BottomSafeAreaSize;
            // With a dialog on top, or an empty stack, only the offsets already in use are kept.
            // The reserved safe areas therefore depend on what is on top.
            if (ActivePanel != null && !(ActivePanel is DynamicDialog))
            {
                if (ScreenSafeArea.AllowViewportResizingByTopOffset && top == 0 && topSafeArea > 0)
                {
                    top = topSafeArea;
                }
                if (ScreenSafeArea.AllowViewportResizingByBottomOffset && bottom == 0 && bottomSafeArea > 0)
                {
                    bottom = bottomSafeArea;
                }
            }
            // top and bottom are pixels. Dividing them by the float Scale converts them to game
            // units before truncation.
            return GameHeight - (int)((top + bottom)/Scale);
        }
    }

    public int GamePanelHeight
    {
        get
        {
            // GameViewportHeight minus the top bar, both in game units.
            return GameViewportHeight - UpPanelHeight;
        }
    }

    public Rect GameViewportRect
    {
        get
        {
            // The width is always BaseWidth: the layout keeps 768 units of width, and only the
            // height varies with the screen.
            return new Rect(0, 0, BaseWidth, GameViewportHeight);
        }
    }

    public Rect GamePanelRect
    {
        get
        {
            // y is -UpPanelHeight + UpPanelOffset, so 54 and 10 give -44. The height is
            // GamePanelHeight.
            return new Rect(0, -UpPanelHeight + UpPanelOffset, BaseWidth, GamePanelHeight);
        }
    }

    [Obsolete("Use GameViewportRect instead")]
    public Rect FullRect
    {
        get { return GameViewportRect; }
    }

    [Obsolete("Use GamePanelRect instead")]
    public Rect PanelRect
    {
        get { return GamePanelRect; }
    }

    /// <summary>
    /// Kept for old callers. It returns the pixel-based NativeViewportHeight.
    /// </summary>
    [Obsolete("Use GameViewportHeight instead")]
    public int UsedScreenHeight
    {
        get { return NativeViewportHeight; }
    }

    /// <summary>
    /// Returns the Data of the panel at index 1, the second from the bottom. With [A, B, C] it is
    /// B's data; with [A, B] it is the top panel's. It is null below two panels. The list is copied
    /// to an array only to index it.
    /// </summary>
    public PanelData PreviousData
    {
        get
        {
            if (_panels.Count < 2)
            {
                return null;
            }
            var panels = _panels.ToArray();
            return panels[1].Data;
        }
    }

    /// <summary>
    /// Top of the stack, which may be a dialog. Null when nothing is open.
    /// </summary>
    public DynamicPanel ActivePanel
    {
        get
        {
            return _panels.Count < 1 ? null : _panels[_panels.Count - 1];
        }
    }

    public string BottomTextureIPhoneX
    {
        get
        {
            var bottomTex = "iphone_x_bottom";
            return bottomTex;
        }
    }

    public string TopTextureIPhoneX
    {
        get 
        {
            var topTex = "iphone_x_top";
            return topTex;
        }
    }

    /// <summary>
    /// Open-panel counter kept apart from the list. OpenPanel increments it, DecreasePanelCount
    /// lowers it when a close starts, and it supplies each new panel's OrderIndex.
    /// </summary>
    public int PanelCount { get; private set; }

    /// <summary>
    /// True while any entry is listed, including panels that CleanInvisiblePanels cleaned under
    /// another panel.
    /// </summary>
    public bool IsAnyPanelVisible
    {
        get
        {
            return _panels.Count != 0;
        }
    }

    public bool IsSceneVisible
    {
        // True when nothing but dialogs covers the scene. See IsSceneVisibleForPanels for how
        // uncreated panels count.
        get { return IsSceneVisibleForPanels(false); }
    }

    public bool IsAnyAllianceCityPanelVisible
    {
        // Reads Data on every listed panel; OpenPanel always sets it. Listed but cleaned panels
        // count as well.
        get
        {
            for (var i = 0; i < _panels.Count; i++)
            {
                if (_panels[i].Data.IsAllianceCityPanel)
                {
                    return true;
                }
            }
            return false;
        }
    }

    /// <summary>
    /// Set by OpenPanel and cleared in OpenPanelCallback. ShowError and ShowBannedAlert clear it
    /// themselves, so an error dialog is not dropped because another open is pending.
    /// </summary>
    public bool IsPanelOpening { get; set; }

    public int TopOffset
    {
        get
        {
            // Same value as GameTopOffset but without the null check, so it must not be read
            // before Awake or after OnDestroy.
            return ScreenSafeArea.CurrentTopUiOffset;
        }
    }

    public int BottomOffset
    {
        get
        {
            return ScreenSafeArea.CurrentBottomUiOffset;
        }
    }

    public PanelManager()
    {
        // Scale starts at 1 so that pixel and game-unit conversions work before the first
        // UpdateScale.
        Scale = 1;
        Instance = this;
    }

    // Unity interface implementation

    void Awake()
    {
        // Looked up by tag rather than assigned in the inspector. When nothing carries the tag,
        // PanelsRoot remains null.
        var pr = GameObject.FindGameObjectWithTag("PanelsRoot");
        if (pr)
        {
            PanelsRoot = pr.transform;
        }
        if (RebuildFonts != null)
        {
            // Builds the 255 characters from code 1 to 255 and asks each font to render them into
            // its texture now, so text that uses them later does not trigger a glyph rebuild.
            var sb = new StringBuilder();
            for (var i = 1; i < 256; i++)
            {
                sb.Append((char)i);
            }
            _requestString = sb.ToString();
            foreach (var font in RebuildFonts)
            {
                font.RequestCharactersInTexture(_requestString);
            }
        }

        PreferableSizeFunctions.CompileFunctions();

        // Created here so that Init, which must follow Awake, can initialize it. The size
        // properties treat a null manager as having no safe area.
        ScreenSafeArea = Screen.CreateSafeAreaManager();
    }

    void OnDestroy()
    {
        // Clearing it sends the null-checked properties back to their plain values once the
        // manager object is destroyed.
        ScreenSafeArea = null;
    }

    void Update()
    {
        // Invalidated on every call, before the once-per-frame guard, so size reads in this frame
        // are fresh. UpdateScale then runs before FrameUpdate, so listeners see the new Scale.
        Screen.InvalidateScreenSizeCache();
        if (Time.frameCount == _frameUpdateCount)
        {
            return;
        }
        _frameUpdateCount = Time.frameCount;
        UpdateScale();
        if (FrameUpdate != null)
        {
            FrameUpdate();
        }
    }

    private void LateUpdate()
    {
        // Same once-per-frame guard as Update, with its own counter.
        if (Time.frameCount == _frameLateUpdateCount)
        {
            return;
        }
        _frameLateUpdateCount = Time.frameCount;
        if (FrameLateUpdate != null)
        {
            FrameLateUpdate();
        }
    }

    public void UpdateScale()
    {
        // Recomputes the scale only when the screen width or the native viewport height changed
        // since the last call. The height includes safe-area resizing, so a safe-area change alone
        // also raises ScreenSizeChanged, even though Scale depends only on the width.
        if (_height == NativeViewportHeight && _width == Screen.width)
        {
            return;
        }
        _height = NativeViewportHeight;
        _width = Screen.width;
        // Scale is set before ScreenSizeChanged fires, so listeners read the new value.
        UpdateGUIScale();
        FireScreenSizeChanged();
    }

    private void FireScreenSizeChanged()
    {
        if (ScreenSizeChanged != null)
        {
            ScreenSizeChanged();
        }
    }

    private void UpdateGUIScale()
    {
        // Scale comes from the width alone. A 640-wide screen uses the fixed 0.835; any other
        // width uses width/768, so 1080 gives 1.40625 and 768 gives 1. The same factor is applied
        // on all three axes of BaseNguiObject.
        switch (_width)
        {
            case 640:
            {
                Scale = 0.835f;
                break;
            }
            default:
            {
                Scale = _width/(float)BaseWidth;
                break;
            }
        }
        BaseNguiObject.transform.localScale = new Vector3(Scale, Scale, Scale);
    }

    // inner classes

    public class AlertDialogData
    {
        /// <summary>
        /// Options for an AlertDialog. OpenAlertDialog copies them into PanelData keys, and fills
        /// an empty YesText or NoText with the common Yes and No texts.
        /// </summary>
        public string Caption;
        public string Text;

        public Action YesAction;
        public string YesText;
        public bool HideYesButton;

        /// <summary>
        /// noAction and noText are passed to the dialog only when NoAction is set.
        /// </summary>
        public Action NoAction;
        public string NoText;

        /// <summary>
        /// ParentControl is always passed on. WarningMessage is passed only when non-empty, and
        /// CloseAction and Point only when non-null.
        /// </summary>
        public DynamicControl ParentControl;
        public string WarningMessage;
        public Action CloseAction;
        public bool ShowCloseXButton;
        public Point Point;

        public AlertDialogData()
        {
        }

        /// <summary>
        /// Sets the common fields. HideYesButton, ParentControl, WarningMessage, CloseAction and
        /// Point keep their defaults unless set afterwards.
        /// </summary>
        public AlertDialogData(string caption, string text, Action yesAction, string yesText = null, Action noAction = null, string noText = null, bool showCloseXButton = false)
        {
            Caption = caption;
            Text = text;
            YesAction = yesAction;
            YesText = yesText;

            NoAction = noAction;
            NoText = noText;
            ShowCloseXButton = showCloseXButton;
        }
    }

    /// <summary>
    /// Handle returned by ShowMailReport when a report has a details section. It keeps the mail and
    /// the scroll only until the details are first built.
    /// </summary>
    public class MailReportResult
    {
        private Scroll _scroll;
        private Data.ReportMailData _mail;
        private ReportMailDetailsInformation _details;

        public MailReportResult(Data.ReportMailData mail, Scroll scroll, ReportMailDetails detailsSwitcher)
        {
            _mail = mail;
            _scroll = scroll;
            DetailsSwitcher = detailsSwitcher;
        }

        /// <summary>
        /// The details control added at the end of the report scroll, kept so the caller can reach
        /// it.
        /// </summary>
        public ReportMailDetails DetailsSwitcher { get; private set; }

        /// <summary>
        /// The first call appends a border, spacing and the details block to the scroll, then drops
        /// the mail and scroll references. Every call, the first included, toggles the details
        /// block.
        /// </summary>
        public void ToggleDetails()
        {
            if (_details == null)
            {
                mailReportHelper.AddTopPanelBorder(_scroll);
                mailReportHelper.AddBeforeDetailsSpacing(_scroll);
                _details = _scroll.AddChild<ReportMailDetailsInformation>(IoCSetup.Resolve<ReportMailDetailsInformation>(_mail));
                _mail = null;
                _scroll = null;
            }
            _details.Toggle();
        }
    }

    // private methods

    private void CloseAllInternal(bool skipErrorDialog)
    {
        // Closes every panel with BackInternal(false), which removes each one synchronously. A
        // ConnectionErrorDialog is handled first. When skipErrorDialog is false it is marked as
        // clicked, so the back guard lets it close. When true and other panels exist, it is moved
        // to the bottom and left open. Example: skip true with [Main, Shop, Error] reorders to
        // [Error, Main, Shop], then closes Shop and then Main.
        CoreBase.LogVerbose("PanelManager.CloseAll");
        var connErrorDialog = GetPanel<ConnectionErrorDialog>();
        if (connErrorDialog != null)
        {
            if (!skipErrorDialog)
            {
                connErrorDialog.IsUserClickReceived = true;
            }
            else if (_panels.Count > 1)
            {
                _panels.Remove(connErrorDialog);
                _panels.Insert(0, connErrorDialog);
            }
        }
        // One entry is kept only when the error dialog exists and is being skipped. If that dialog
        // is the only panel, the loop does nothing.
        var leaveOne = connErrorDialog != null && skipErrorDialog ? 1 : 0;
        while (_panels.Count > leaveOne)
        {
            BackInternal(false);
        }
        if (PanelAllClosed != null)
        {
            PanelAllClosed();
        }
    }

    /// <summary>
    /// Closes the top panel. With back true it is a user back: BackPressed fires, the panels below
    /// may be recreated, and the cleanup is delayed. With back false it is a forced close from
    /// CloseAllInternal, which cleans the panel at once.
    /// </summary>
    private void BackInternal(bool back = true)
    {
        CoreBase.LogVerbose("PanelManager.Back");
        if (_panels.Count == 0)
        {
            return;
        }
        if (back)
        {
            FireBackPressed();
        }
        var currentPanel = _panels[_panels.Count - 1];
        // With tweens on, a ConnectionErrorDialog that the user has not clicked stays on top.
        if (EnableShowTween && IsItPanelErrorDialogAndDoNotCloseItNow(currentPanel))
        {
            return;
        }
        // BackInternal never removes a TermsOfUseDialog.
        if (currentPanel is TermsOfUseDialog)
        {
            return;
        }
        // IsClose lets the panel's own Back tell a forced close from a user back, and it is reset
        // right after. A true result means the panel handled the back itself and stays open, so
        // nothing else changes.
        currentPanel.Data.IsClose = !back;
        var override_ = currentPanel.Back();
        currentPanel.Data.IsClose = false;
        if (override_)
        {
            return;
        }
        // IsCleaning makes OpenPanelCallback, BackInternalPanelCallback and CloseWithModal skip
        // this panel from now on.
        currentPanel.IsCleaning = true;
        DecreasePanelCount();
        // Input stays off until PanelTweenCloseHandler finishes cleaning.
        UICamera.ProcessEvents = false;
        var isDialog = currentPanel is DynamicDialog;
        // Dialogs and forced closes leave the panels below as they are, so nothing is toggled or
        // recreated and the panel is cleaned now. The flag is true for a forced close; otherwise
        // it is true only if everything below is a dialog.
        if (isDialog || !back)
        {
            UpdatePanelsWithLoadScreen();
            FirePanelWillChange(!back || IsSceneWillVisibleAfterBack());
            CleanPanel(currentPanel);
            return;
        }
        // Walks down from just below the closing panel, collecting uncreated panels, and stops
        // after the first full panel. Example: [A cleaned, D cleaned dialog, B closing] collects D
        // and then A, so both are recreated. [A created, B closing] collects nothing.
        var notNeededPanels = new List<DynamicPanel>();
        for (var i = _panels.Count-2; i >= 0; i--)
        {
            var panel = _panels[i];
            var isPanelDialog = panel is DynamicDialog;
            if (!panel.IsCreated)
            {
                notNeededPanels.Add(panel);
            }
            if (!isPanelDialog)
            {
                break;
            }
        }
        // Shows the panels that will be on top once the closing panel is gone, skipping that panel
        // as the top index, and hides the rest.
        TogglePanels(false);
        // Nothing to recreate. The flag is computed from the stack without its top entry. The
        // panel leaves the list now but is cleaned DefaultControlHideFrameDelay frames later.
        if (notNeededPanels.Count == 0)
        {
            UpdatePanelsWithLoadScreen();
            FirePanelWillChange(IsSceneVisibleForPanels(true));
            _panels.Remove(currentPanel);
            Helper.WaitFrame(DefaultControlHideFrameDelay, () =>
            {
                CleanPanel(currentPanel);
            });
        }
        else
        {
            // Recreated panels are created with no new data and opened with OpenTween(null, true).
            // After the frame delay they are made visible and PanelOpened fires; the closing panel
            // is cleaned after the same delay.
            UpdatePanelsWithLoadScreen();
            FirePanelWillChange(IsSceneWillVisibleAfterBack());
            _panels.Remove(currentPanel);
            foreach (var panel in notNeededPanels)
            {
                var pnl = panel;
                pnl.Create();
                pnl.OpenTween(null, true);
                Helper.WaitFrame(DefaultControlHideFrameDelay, () =>
                {
                    BackInternalPanelCallback(pnl);
                });
            }
            Helper.WaitFrame(DefaultControlHideFrameDelay, () =>
            {
                CleanPanel(currentPanel);
            });
        }
    }

    /// <summary>
    /// True only when a ConnectionErrorDialog exists, this panel is that dialog, and the user has
    /// not yet clicked it.
    /// </summary>
    private bool IsItPanelErrorDialogAndDoNotCloseItNow(DynamicPanel panel)
    {
        if (!ConnectionErrorDialog.IsExist)
        {
            return false;
        }
        var connectionErrorDialog = panel as ConnectionErrorDialog;
        if (connectionErrorDialog == null || connectionErrorDialog.IsUserClickReceived)
        {
            return false;
        }
        CoreBase.LogWarning("PanelManager.BackInternal: skip ConnectionErrorDialog because user not clicked.");
        return true;
    }

    /// <summary>
    /// Activates the top group of the stack and deactivates everything below it. Starting at the
    /// top, or one below it when closing with back so the leaving panel is skipped, dialogs are
    /// activated down to the first full panel, which is activated too. All lower panels are
    /// deactivated. Example, opening [A, D, B]: B activates, D and A deactivate. Example, back from
    /// [A, D, B]: D and A activate, and A is updated.
    /// </summary>
    private void TogglePanels(bool isOpening, bool isBack = true)
    {
        var first = true;
        var lastIndex = _panels.Count - 1;
        if (!isOpening && isBack) lastIndex -= 1;
        for (var i = lastIndex; i >= 0; i--)
        {
            var panel = _panels[i];
            if (first)
            {
                var isDialog = panel is DynamicDialog;
                if (panel.Instance != null)
                {
                    panel.Instance.SetActive(true);
                    if (!isDialog)
                    {
                        // Full panels in the shown group get Update, except the panel just opened,
                        // which was built from fresh data.
                        if (i != lastIndex || !isOpening)
                        {
                            panel.Update();
                        }
                    }
                }
                // first turns false at the first full panel even when it has no Instance, so a
                // cleaned full panel still ends the shown group.
                if (!isDialog)
                {
                    first = false;
                }
            }
            else
            {
                if (panel.Instance != null)
                {
                    panel.Instance.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Closes a given panel wherever it is in the stack. It counts as visible when every panel
    /// above it is a dialog or is already cleaning. A hidden panel gets its Back chance and is
    /// cleaned at once. A visible panel is removed, the group below is shown and any uncreated
    /// panels there are recreated, and the panel is cleaned after a frame delay.
    /// </summary>
    private void CloseInternal(DynamicPanel panel)
    {
        CoreBase.LogVerbose("PanelManager.CloseInternal: {0}", panel);
        if (panel == null)
        {
            return;
        }
        // Marked before the lookup, so a panel that is not in the stack still ends up flagged as
        // cleaning.
        panel.IsCleaning = true;
        if (_panels.Count == 0)
        {
            return;
        }
        var index = _panels.IndexOf(panel);
        if (index == -1)
        {
            return;
        }
        // The keyboard is hidden only once the panel is known to be listed.
        KeyboardWrapper.Instance.Hide();
        DecreasePanelCount();
        var isVisible = true;
        // Scans the panels above the target from the top. Any live full panel means the target is
        // covered.
        for (var i = _panels.Count - 1; i > index; i--)
        {
            var pnl = _panels[i];
            var isPanelDialog = pnl is DynamicDialog;
            if (isPanelDialog)
            {
                continue;
            }
            if (pnl.IsCleaning)
            {
                continue;
            }
            isVisible = false;
            break;
        }
        CoreBase.LogVerbose("PanelManager.CloseInternal: {0}, isVisible={1}", panel, isVisible);
        if (!isVisible)
        {
            // Only the hidden path asks the panel's Back, and a true result stops the close there.
            if (panel.Back())
            {
                return;
            }
            CleanPanel(panel);
        }
        else
        {
            var notNeededPanels = new List<DynamicPanel>();
            // Same downward collection as in BackInternal, starting just below the closed panel.
            for (var i = index - 1; i >= 0; i--)
            {
                var pnl = _panels[i];
                var isPanelDialog = pnl is DynamicDialog;
                if (!pnl.IsCreated)
                {
                    notNeededPanels.Add(pnl);
                }
                if (!isPanelDialog)
                {
                    break;
                }
            }
            CoreBase.LogVerbose("PanelManager.CloseInternal: {0}, create count={1}", panel, notNeededPanels.Count);
            if (notNeededPanels.Count == 0)
            {
                FirePanelWillChange(IsSceneWillVisibleAfterClose(panel));
                _panels.Remove(panel);
                // isBack is false because the panel was already removed, so the new top index is
                // included and that panel is updated.
                TogglePanels(false, false);
                Helper.WaitFrame(DefaultControlHideFrameDelay, () =>
                {
                    CleanPanel(panel);
                });
            }
            else
            {
                FirePanelWillChange(IsSceneWillVisibleAfterClose(panel));
                _panels.Remove(panel);
                TogglePanels(false, false);
                for (var i = 0; i < notNeededPanels.Count; i++)
                {
                    var pnl = notNeededPanels[i];
                    pnl.Create();
                    pnl.OpenTween(null, true);
                    Helper.WaitFrame(DefaultControlHideFrameDelay, () =>
                    {
                        BackInternalPanelCallback(pnl);
                    });
                }
                // Cleaning waits a fixed 3 frames here instead of DefaultControlHideFrameDelay.
                Helper.WaitFrame(3, () =>
                {
                    CleanPanel(panel);
                });
            }
        }
    }

    /// <summary>
    /// True when every panel below the top is a dialog, or when nothing is below; created state is
    /// not checked. Example: [D1, D2, P] gives true, [A, D, P] gives false.
    /// </summary>
    private bool IsSceneWillVisibleAfterBack()
    {
        for (var i = _panels.Count - 2; i >= 0; i--)
        {
            var panel = _panels[i];
            var isPanelDialog = panel is DynamicDialog;
            if (!isPanelDialog)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Same test, but applied below the given panel; panels above it are ignored. When the panel is
    /// not listed, the current IsSceneVisible is returned.
    /// </summary>
    private bool IsSceneWillVisibleAfterClose(DynamicPanel panel)
    {
        var index = _panels.IndexOf(panel);
        if (index == -1)
        {
            return IsSceneVisible;
        }
        while ((--index) >= 0)
        {
            var pnl = _panels[index];
            var isPanelDialog = pnl is DynamicDialog;
            if (!isPanelDialog)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Runs after the frame delay for a recreated panel. If the panel was cleaned or started
    /// closing meanwhile, it is not shown.
    /// </summary>
    private void BackInternalPanelCallback(DynamicPanel panel)
    {
        if (!panel.IsCreated || panel.IsCleaning)
        {
            return;
        }
        panel.Visible = true;
        FirePanelOpened(panel);
    }

    /// <summary>
    /// Keeps PanelCount from going below 0. At 0 it logs and stays at 0, because it is set to 1 and
    /// then decremented.
    /// </summary>
    private void DecreasePanelCount()
    {
        if (PanelCount == 0)
        {
            CoreBase.LogWarning("Extra panel cleaned");
            PanelCount = 1;
        }
        PanelCount--;
    }

    /// <summary>
    /// Removes the panel, which does nothing if an earlier step already removed it, and lowers the
    /// frame rate when the stack is empty. It then fires PanelClosed and finishes in
    /// PanelTweenCloseHandler, either after the close tween or at once.
    /// </summary>
    private void CleanPanel(DynamicPanel panel)
    {
        _panels.Remove(panel);
        var noPanels = _panels.Count == 0;
        if (noPanels)
        {
            // Once no panel is left, the target frame rate returns to the city map's static rate.
            // OpenPanelCallback raises it to the UI rate for full panels.
            Application.targetFrameRate = CoreBase.Params.CityMapStaticFramerate;
        }
        FirePanelClosed(panel);
        if (EnableShowTween)
        {
            panel.CloseTween(PanelTweenCloseHandler);
        }
        else
        {
            PanelTweenCloseHandler(panel);
        }
    }

    /// <summary>
    /// Final cleanup for a closed panel. The panel and its data are cleaned, inactive draw calls
    /// are released and input is re-enabled. When the stack is empty, garbage collection and bundle
    /// unloading run one frame later.
    /// </summary>
    private void PanelTweenCloseHandler(DynamicControl control)
    {
        var panel = (DynamicPanel)control;
        panel.Clean();
        if (panel.Data != null)
        {
            panel.Data.Clean();
        }
        UIDrawCall.ReleaseInactive();

        var noPanels = _panels.Count == 0;
        if (noPanels)
        {
            Helper.WaitFrame(1, () =>
            {
                CoreBase.GCCollect();
                Bundles.FlushUnloading();
            }, "PanelManager.CleanPanel");
        }
        UICamera.ProcessEvents = true;
    }

    /// <summary>
    /// Finishes an open. IsPanelOpening is cleared first, even if the panel was cleaned meanwhile,
    /// so a cancelled open never blocks later ones. A dialog stops after being shown. A full panel
    /// also cleans the panels it now covers, toggles visibility, raises the frame rate to the UI
    /// rate and turns UIPanel.CacheFind off.
    /// </summary>
    private void OpenPanelCallback(DynamicPanel panel)
    {
        IsPanelOpening = false;
        if (panel == null || !panel.IsCreated || panel.IsCleaning)
        {
            return;
        }
        if (ScreenSafeArea != null) {
            // Called with fullscreen false and forced true on every open that gets this far.
            ScreenSafeArea.UpdateOffsetVisibility(false, true);
        }
        panel.Visible = true;
        FirePanelOpened(panel);
        panel.FireOpened();
        // With tweens on, input comes back in PanelTweenOpenHandler when the tween ends; without
        // them, it comes back immediately.
        if (EnableShowTween)
        {
            panel.OpenTween(PanelTweenOpenHandler);
        }
        else
        {
            UICamera.ProcessEvents = true;
        }
        if (panel is DynamicDialog)
        {
            // do nothing
        }
        else
        {
            CleanInvisiblePanels();
            TogglePanels(true);
            Application.targetFrameRate = CoreBase.Params.UIFramerate;
            UIPanel.CacheFind = false;
        }
    }

    /// <summary>
    /// Cleans the panels covered by a newly opened full panel while leaving them listed. Going down
    /// from just below the top, it cleans each dialog and the first full panel, firing PanelClosed
    /// for each, and stops early at any DontCleanPanel panel. Example [A, D, B new]: D and A are
    /// cleaned, and the panels below A were handled when A opened.
    /// </summary>
    private void CleanInvisiblePanels()
    {
        if (_panels.Count == 0)
        {
            return;
        }
        var activePanel = _panels[_panels.Count - 1];
        // A dialog on top covers nothing, so nothing is cleaned.
        if (activePanel is DynamicDialog)
        {
            return;
        }
        for (var i = _panels.Count - 2; i >= 0; i--)
        {
            var otherPanel = _panels[i];
            var isPanelDialog = otherPanel is DynamicDialog;
            if (otherPanel.DontCleanPanel)
            {
                break;
            }
            FirePanelClosed(otherPanel);
            otherPanel.Clean();
            if (!isPanelDialog)
            {
                break;
            }
        }
    }

    private void PanelTweenOpenHandler(DynamicControl obj)
    {
        UICamera.ProcessEvents = true;
    }

    private void FirePanelOpened(DynamicControl panel)
    {
        if (PanelOpened != null)
        {
            PanelOpened(panel);
        }
    }

    private void FirePanelClosed(DynamicControl panel)
    {
        if (PanelClosed != null)
        {
            PanelClosed(panel);
        }
    }

    private void FirePanelWillChange(bool isSceneWillVisible)
    {
        if (PanelWillChange != null)
        {
            PanelWillChange(isSceneWillVisible);
        }
    }

    private void FireBackPressed()
    {
        if (BackPressed != null)
        {
            BackPressed();
        }
    }

    /// <summary>
    /// Walks down from the top, or from one below it when skipLast is set. An uncreated panel, or
    /// reaching the bottom, means the scene shows. A dialog is looked through, and a created full
    /// panel hides the scene. Example: [A, D] gives false, [D] gives true, [A cleaned, D] gives
    /// true.
    /// </summary>
    private bool IsSceneVisibleForPanels(bool skipLast)
    {
        var index = _panels.Count - 1;
        if (skipLast)
        {
            index -= 1;
        }
        for (var i = index; i >= 0; i--)
        {
            var panel = _panels[i];
            if (!panel.IsCreated)
            {
                return true;
            }
            if (panel is DynamicDialog)
            {
                continue;
            }
            return false;
        }
        return true;
    }

    public static void Back()
    {
        // User back: fires BackPressed and may recreate panels below.
        Instance.BackInternal();
    }

    public static void Close(DynamicPanel panel)
    {
        // Closes a panel anywhere in the stack. A null panel is ignored; an unlisted one is only
        // flagged as cleaning.
        Instance.CloseInternal(panel);
    }

    public static void BackWithAlert()
    {
        // Backs the top panel and keeps going while the panel just backed was an AlertDialog. All
        // alerts on top and the first non-alert below them are closed. Example: [P, Alert] closes
        // Alert, then P.
        while (true)
        {
            var panel = Instance.ActivePanel;
            Instance.BackInternal();
            if (!(panel is AlertDialog)) break;
        }
    }

    public static void CloseWithModal(DynamicPanel panel)
    {
        // Backs panels off the top until the given panel itself has been backed or the stack is
        // empty. Does nothing if the panel is not visible or is already closing.
        if (!panel.Visible || panel.IsCleaning)
        {
            return;
        }
        while (true)
        {
            var activPanel = Instance.ActivePanel;
            if (activPanel == null) break;
            Instance.BackInternal();
            if (activPanel.Equals(panel)) break;
        }
    }

    public static void CloseTopPanels(DynamicPanel panel)
    {
        // Backs panels off the top until the given panel is on top; that panel stays open. Ignored
        // for null, closing or unlisted panels.
        if (panel == null || panel.IsCleaning || !Instance._panels.Contains(panel))
        {
            return;
        }
        var activPanel = Instance.ActivePanel;
        while (activPanel != null && !activPanel.Equals(panel))
        {
            Instance.BackInternal();
            activPanel = Instance.ActivePanel;
        }
    }

    public static void CloseBottomPanels()
    {
        // Closes every panel below the top through CloseInternal. Going from the top down keeps
        // the lower indexes valid while entries are removed.
        for (var i = Instance._panels.Count - 2; i >= 0; i--)
        {
            var panel = Instance._panels[i];
            Instance.CloseInternal(panel);
        }
    }

    public static void CloseAllAnother(DynamicPanel panel)
    {
        // Leaves only the given panel: first backs everything above it, then closes everything
        // below it.
        if (panel == null || panel.IsCleaning || !Instance._panels.Contains(panel))
        {
            return;
        }
        CloseTopPanels(panel);
        CloseBottomPanels();
    }

    public static void CloseAlerts()
    {
        // Backs while the top panel is an AlertDialog, and stops at the first non-alert or an
        // empty stack.
        while (true)
        {
            var panel = Instance.ActivePanel;
            if (!(panel is AlertDialog)) break;
            Instance.BackInternal();
        }
    }

    public static void DelayedBack()
    {
        // Backs 0.2 seconds from now rather than at once.
        Helper.Wait(0.2f, Back);
    }

    public static void CloseAll(bool skipErrorDialog = true)
    {
        // By default a ConnectionErrorDialog survives; pass false to close it too.
        Instance.CloseAllInternal(skipErrorDialog);
    }

    public static void OpenTermsOfUseDialog(EmptyHandler accepted)
    {
        // The accepted handler is passed under the accepted key. BackInternal never removes this
        // dialog type.
        PanelData data = new PanelData();
        data.Set("accepted", accepted);
        Instance.OpenPanel(IoCSetup.ResolveType<TermsOfUseDialog>(), data);
    }

    /// <summary>
    /// With groupTabId 0 or more, shopTab is 1 when the user already owns an item of this type and
    /// 0 otherwise. With a negative groupTabId neither tab key is set. The sound plays after the
    /// open request, even if OpenPanel dropped it.
    /// </summary>
    public static void OpenItemShop(ItemType type = ItemType.None, int groupTabId = -1)
    {
        var data = new PanelData
        {
            CityId = CoreBase.Game.User.CurrentCityId,
        };
        data.Set("itemType", type);
        if (groupTabId >= 0)
        {
            data.Set("shopTab", DataHelper.GetUserItem(type) != null ? 1 : 0);
            data.Set("groupTab", groupTabId);
        }
        Instance.OpenPanel(IoCSetup.ResolveType<ItemShopPanel>(), data);
        SoundManager.Instance.PlaySoundByName(SoundInGame.items, string.Empty, null);
    }

    /// <summary>
    /// ip.ItemId must be a key in the item dictionary; the item's type and group are read from
    /// there, and ip.Value becomes the required quantity.
    /// </summary>
    public static void OpenRequirementItemShop(DictionaryInfo.ItemPrice ip)
    {
        var data = new PanelData
        {
            CityId = CoreBase.Game.User.CurrentCityId
        };
        data.Set("captionName", Language.Items_Store_Dialog.WindowName);
        data.Set("itemType", CoreBase.Game.Dictionary.Items[ip.ItemId].Type);
        data.Set("itemGroup", CoreBase.Game.Dictionary.Items[ip.ItemId].ItemGroup);
        data.Set("requiredItemId", ip.ItemId);
        data.Set("requiredQuantity", ip.Value);
        Instance.OpenPanel(typeof(RequirementItemPanel), data);
        SoundManager.Instance.PlaySoundByName(SoundInGame.items, string.Empty, null);
    }

    public static void OpenRequirementItemShop(DictionaryInfo.Item item, long count)
    {
        var data = new PanelData
        {
            CityId = CoreBase.Game.User.CurrentCityId
        };
        data.Set("captionName", Language.Items_Store_Dialog.WindowName);
        data.Set("itemType", item.Type);
        data.Set("itemGroup", item.ItemGroup);
        data.Set("requiredItemId", item.Id);
        data.Set("requiredQuantity", count);
        Instance.OpenPanel(typeof(RequirementItemPanel), data);
        SoundManager.Instance.PlaySoundByName(SoundInGame.items, string.Empty, null);
    }

    /// <summary>
    /// Same keys as OpenRequirementItemShop, with a bookmark-specific panel type.
    /// </summary>
    public static void OpenRequirementItemShopForBookmarks(DictionaryInfo.Item item, long count)
    {
        var data = new PanelData
        {
            CityId = CoreBase.Game.User.CurrentCityId
        };
        data.Set("captionName", Language.Items_Store_Dialog.WindowName);
        data.Set("itemType", item.Type);
        data.Set("itemGroup", item.ItemGroup);
        data.Set("requiredItemId", item.Id);
        data.Set("requiredQuantity", count);
        Instance.OpenPanel(IoCSetup.ResolveType<LocationBookmarkRequirementItemPanel>(), data);
        SoundManager.Instance.PlaySoundByName(SoundInGame.items, string.Empty, null);
    }

    public static void OpenItemProblemInfoDialog(ItemType itemType)
    {
        // Here the sound plays before the open.
        SoundManager.Instance.PlaySoundByName(SoundInGame.click_base, string.Empty, null);
        var data = new PanelData();
        data.Set("itemType", itemType);
        Instance.OpenPanel(IoCSetup.ResolveType<ItemProblemInfoDialog>(), data);
    }

    public static void ShowMainMenu()
    {
        // Calls CloseAll first, which keeps a ConnectionErrorDialog, then opens the main menu on
        // the emptied stack.
        CloseAll();
        Instance.OpenPanel(IoCSetup.ResolveType<MainMenuPanel>(), new PanelData());
    }

    public static void OpenNews()
    {
        var data = new PanelData();
        // Passes NewsManager's current news under the news key.
        data.Set("news", CoreBase.Game.NewsManager.News);
        Instance.OpenPanel(IoCSetup.ResolveType<NewsPanel>(), data);
        SoundManager.Instance.PlaySoundByName(SoundInGame.click_base, string.Empty, null);
    }

    public static void OpenUrgentNews(NewsData data)
    {
        var panelData = new PanelData();
        panelData.Set("NewsData", data);
        Instance.OpenPanel(typeof(UrgentNewsDialog), panelData);
    }

    public static void ShowSettings()
    {
        Instance.OpenPanel(typeof(SettingsPanel));
    }

    public static void OpenCraftArmorPanel(DictionaryInfo.Armor armor, bool showProgress = false, bool backOnFirstCraft = false, HumanDataProvider humanProvider = null)
    {
        // A true showProgress from the caller is kept. False is replaced by whether the craft
        // queue is empty. HumanProvider is chosen by HumanDataProvider.GetSuitableForArmor from
        // the armor and the provider passed in.
        if (!showProgress)
        {
            showProgress = CoreBase.Game.User.CraftQueue.Count == 0;
        }
        var data = new PanelData();
        data.Set("armor", armor);
        data.Set("showProgress", showProgress);
        data.Set("backOnFirstCraft", backOnFirstCraft);
        data.HumanProvider = HumanDataProvider.GetSuitableForArmor(armor, humanProvider);
        Instance.OpenPanel(IoCSetup.ResolveType<BuildingsPanel.CraftArmorPanel>(), data);
    }

    public static void OpenStorehouseArmorPanel(HumanDataProvider humanData, ArmorData armorData, DictionaryInfo.Armor armor, int slotId = 0, bool retunToHeroScreen = false)
    {

        // Sets both HumanProvider and armorHumanProvider, which is built from armorData and
        // humanData. Key names such as retunToHeroScreen must match the ones the panel reads.
        var data = new PanelData();
        data.HumanProvider = humanData;
        data.Set("armor", armor);
        data.Set("slotId", slotId);
        data.Set("retunToHeroScreen", retunToHeroScreen);
        data.ArmorData = armorData;
        data.Set("armorHumanProvider", new ArmorHumanDataProvider(armorData, humanData));
        Instance.OpenPanel(IoCSetup.ResolveType<ArmorDetailsPanel>(), data);
    }

    public static void OpenEnemyArmorPanel(ArmorData armorData, DictionaryInfo.Armor armor, HumanDataProvider humanProvider = null)
    {
        // HumanProvider is chosen for the armor and its data, while armorHumanProvider wraps the
        // provider passed in, which may be null.
        var data = new PanelData();
        data.Set("armor", armor);
        data.HumanProvider = HumanDataProvider.GetSuitableForArmorData(armor, armorData, humanProvider);
        data.ArmorData = armorData;
        data.Set("armorHumanProvider", new ArmorHumanDataProvider(armorData, humanProvider));
        Instance.OpenPanel(IoCSetup.ResolveType<EnemyArmorDetailsPanel>(), data);
    }

    public static void OpenHeroSetArmorPanel(ArmorData armorData, DictionaryInfo.Armor armor, int setId, int slotId, bool isYellow = false, bool isRed = false)
    {
        // The human data comes from the hero set for setId; isYellow and isRed pass through as
        // flags.
        var data = new PanelData();
        data.Set("armor", armor);
        data.Set("setId", setId);
        data.Set("slotId", slotId);
        data.Set("isYellow", isYellow);
        data.Set("isRed", isRed);
        data.ArmorData = armorData;
        data.Set("armorHumanProvider", new ArmorHumanDataProvider(armorData, UserHeroSetDataProvider.InstanceForSetId(setId)));
        Instance.OpenPanel(IoCSetup.ResolveType<HeroSetArmorDetailsPanel>(), data);
    }

    public static void OpenAssaultInfo(AssaultData assaultData = null)
    {
        // Needs a military block in the current city even when assaultData is given. With
        // assaultData the assault detail panel opens; otherwise the military block's panel opens
        // on tab 1.
        var militaryBlock = DataHelper.GetBuildingByType(DictionaryInfo.BuildingType.MilitaryBlock, CoreBase.Game.User.CurrentCityId);
        if (militaryBlock == null)
        {
            CoreBase.LogError("Failed to find military block");
            return;
        }
        var data = new PanelData
        {
            CityId = CoreBase.Game.User.CurrentCityId
        };
        if (assaultData != null)
        {
            OpenAssaultDetailPanel(assaultData);
        }
        else
        {
            data.Set("buildingData", militaryBlock);
            data.Set("tabIndex", 1);
            Instance.OpenPanel(typeof(BuildingPanel), data);
        }
    }

    public static void OpenPromoReward()
    {
        Instance.OpenPanel(typeof(PromocodeRewardPanel));
    }

    public static void OpenAllianceLeaveWarning()
    {
        // Only one button shows: yes is hidden, and the no action plays the close sound and backs
        // the alert.
        OpenAlertDialog(new AlertDialogData(
            Language.Message.Attention,
            Language.KingdomsWar.YouCannotQuitClanWhileAnotherKingdom,
            null, null,
            () =>
            {
                SoundManager.Instance.PlaySoundByName(SoundInGame.window_close, false);
                Back();
            },
            Language.Common.Close,
            true)
        {
            HideYesButton = true
        });
    }

    public static void OpenResearches(int cityId, ResearchType type = ResearchType.None, int requiredLevel = -1,
        bool force = false, bool closePanelAfterComplete = false, int tabIndex = 1)
    {
        // Opens the academy panel of the given city. requiredLevel, force, closePanelAfterComplete
        // and tabIndex pass through, and type goes into ResearchType.
        var academy = DataHelper.GetBuildingByType(DictionaryInfo.BuildingType.Academy, cityId);
        if (academy == null)
        {
            CoreBase.LogError("Failed to find academy");
            return;
        }
        var data = new PanelData
        {
            CityId = cityId
        };
        data.Set("buildingData", academy);
        data.Set("requiredLevel", requiredLevel);
        data.Set("tabIndex", tabIndex);
        data.Set("force", force);
        data.Set("closePanelAfterComplete", closePanelAfterComplete);
        data.ResearchType = type;
        Instance.OpenPanel(typeof(BuildingPanel), data);
    }

    public static void OpenBank(int requiredMoney = 0, bool withoutRegular = false)
    {
        // Fires the billing deposit trigger before opening. OpenBankWithoutTrigger skips that and
        // generates a new transaction id instead.
        BillingStatistics.DepositTriggerEvent();
        var data = new PanelData();
        data.Set("requiredMoney", requiredMoney);
        data.Set("withoutRegular", withoutRegular);
        Instance.OpenPanel(typeof(BankPanel), data);
    }

    public static void OpenBankWithoutTrigger(int requiredMoney = 0, bool withoutRegular = false)
    {
        InAppBilling.GenerateNewTransactionId();

        var data = new PanelData();
        data.Set("requiredMoney", requiredMoney);
        data.Set("withoutRegular", withoutRegular);
        Instance.OpenPanel(typeof(BankPanel), data);
    }

    public static void OpenPreferedBankProposal(ProposalData preferedProposal, PanelData data = null)
    {
        InAppBilling.GenerateNewTransactionId();
        if (data == null)
        {
            data = new PanelData();
        }
        data.Set("proposal", preferedProposal);
        Instance.OpenPanel(typeof(BankPanelSwiped.BankDetailedOfferPanel), data);
    }


    public static void ShowMaintenance()
    {
        // Delegates to MaintenanceHelper; no panel is opened here.
        var manager = IoCSetup.Resolve<MaintenanceHelper>();
        manager.ShowError();
    }

    public static void ShowUpdate(string url, bool isRequired)
    {
        var data = new PanelData();
        data.Set("url", url);
        data.Set("isRequired", isRequired);
        Instance.OpenPanel(IoCSetup.ResolveType<UpdateDialog>(), data);
    }

    public static void ShowImposibleAction()
    {
        // The yes button backs the alert.
        OpenAlertDialog(Language.Message.Attention,
            Language.Message.ImpossibleAction,
            Back,
            Language.Common.Close);
    }

    public static void OpenPlacementPanel(int cityId, int placementId, DictionaryInfo.Building building = null, float openDelay = -1, bool allianceCityPlacement = false)
    {
        // openDelay reaches OpenPanel, so a negative value waits frames and 0 or more waits
        // seconds.
        var data = new PanelData
        {
            CityId = cityId,
            PlacementId = placementId,
        };
        if (building != null)
        {
            data.Set("building", building);
        }
        data.IsAllianceCityPanel = allianceCityPlacement;
        SoundManager.Instance.PlaySoundByName(SoundInGame.buildings_shop, string.Empty, null);
        Instance.OpenPanel(typeof(BuildingsStorePanel), data, openDelay);
    }

    public static void OpenBuildingPanel(BuildingData buildingData, int tab = -1, int requiredLevel = -1,
        float openDelay = -1, int statisticTab = -1)
    {
        // Alliance buildings open the alliance city panel, but only when the user has an alliance
        // city; otherwise every building opens BuildingPanel. tabIndex and statisticTabIndex are
        // set only when not -1, so the panel keeps its own default tab.
        if (buildingData.IsAllianceBuilding && DataHelper.HasAllianceCity())
        {
            var data = new PanelData
            {
                CityId = buildingData.CityId,
                PlacementId = buildingData.PlacementId,
                IsAllianceCityPanel = true
            };
            data.Set("buildingData", buildingData);
            data.Set("requiredLevel", requiredLevel);
            if (tab != -1)
            {
                data.Set("tabIndex", tab);
            }
            if (statisticTab != -1)
            {
                data.Set("statisticTabIndex", statisticTab);
            }
            // Alliance buildings pick their sound by alliance building type; the other branch
            // picks it by building type.
            SoundManager.Instance.PlaySoundByBuildingId(buildingData.Building.AllianceBuildingType);
            Instance.OpenPanel(typeof(AllianceCityBuildingPanel), data, openDelay);
        }
        else
        {
            var data = new PanelData
            {
                CityId = buildingData.CityId,
                PlacementId = buildingData.PlacementId
            };
            data.Set("buildingData", buildingData);
            data.Set("requiredLevel", requiredLevel);
            if (tab != -1)
            {
                data.Set("tabIndex", tab);
            }
            if (statisticTab != -1)
            {
                data.Set("statisticTabIndex", statisticTab);
            }
            SoundManager.Instance.PlaySoundByBuildingType(buildingData.Building.Type);
            Instance.OpenPanel(typeof(BuildingPanel), data, openDelay);
        }
    }

    public static void OpenBuildingPanel(int cityId, int placementId, DictionaryInfo.Building building, float openDelay = -1)
    {
        // For a building that is not built yet, isBuilding marks construction and the building
        // info takes the place of buildingData.
        var data = new PanelData
        {
            CityId = cityId,
            PlacementId = placementId
        };
        data.Set("building", building);
        data.Set("isBuilding", true);
        SoundManager.Instance.PlaySoundByBuildingType(building.Type);
        Instance.OpenPanel(typeof(BuildingPanel), data, openDelay);
    }

    public static void OpenFullScreenImagePanel(int cityId, UnitId id, int fraction = 0)
    {
        var data = new PanelData
        {
            CityId = cityId
        };
        data.Set("unitId", id);
        data.Set("fraction", fraction);
        Instance.OpenPanel(typeof(FullScreenImagePanel), data);
    }

    public static void OpenDeleteBuildingDialog(BuildingData building)
    {
        var data = new PanelData
        {
            CityId = building.CityId
        };
        data.Set("buildingData", building);
        Instance.OpenPanel(typeof(DeleteBuildingDialog), data);
    }

    public static void OpenBuildingIsInProcessDialog()
    {
        Instance.OpenPanel(IoCSetup.ResolveType<BuildingIsInProcessDialog>());
    }

    public static void OpenResearchIsInProcessDialog()
    {
        Instance.OpenPanel(IoCSetup.ResolveType<ResearchIsInProcessDialog>());
    }

    public static void OpenInProcessDialog(IInProcessData inProcessData)
    {
        var data = new PanelData();
        data.Set("inProcess", inProcessData);
        Instance.OpenPanel(typeof(InProcessDialog), data);
    }

    public static void OpenAceInProcessDialog(AceInProcessData inProcessData)
    {
        var data = new PanelData();
        data.Set("inProcess", inProcessData);
        Instance.OpenPanel(typeof(AceInProcessDialog), data);
    }

    public static void ShowBuildingSpeedup(int cityId, string queueKey, bool isDestroy = false)
    {
        // isDestroy passes through, and QueueKey selects the queue to speed up.
        var data = new PanelData
        {
            CityId = cityId,
            QueueKey = queueKey
        };
        data.Set("isDestroy", isDestroy);
        SoundManager.Instance.PlaySoundByName(SoundInGame.items, string.Empty, null);
        Instance.OpenPanel(typeof(BuildingSpeedupPanel), data);
    }

    public static void ShowResearchSpeedup(string queueKey)
    {
        var data = new PanelData
        {
            QueueKey = queueKey
        };
        SoundManager.Instance.PlaySoundByName(SoundInGame.items, string.Empty, null);
        Instance.OpenPanel(typeof(ResearchSpeedupPanel), data);
    }

    public static void ShowCancelResearch(string queueKey, bool allianceResearch = false)
    {
        // Confirm alert for cancelling a research. For alliance research only an Administrator or
        // DeputyLeader may cancel; anyone else backs twice, closing the alert and the panel below,
        // and then sees a warning. Otherwise the cancel request goes to the server and two backs
        // close the alert and the panel below.
        var data = new PanelData();
        data.Set("text", Language.Message.YouSureYouWantToCancelUpgradingResearches);
        data.Set("yesText", Language.Common.Yes);
        data.Set("noText", Language.Common.Noo);
        data.Set("yesAction", new Action(() =>
        {
            if (allianceResearch)
            {
                if (CoreBase.Game.User.AllianceRole != AllianceMemberRoleType.Administrator
                    && CoreBase.Game.User.AllianceRole != AllianceMemberRoleType.DeputyLeader)
                {
                    Back();
                    Back();
                    OpenWarningDialog(UserWarning.YouCannotPerformThisAction);
                    return;
                }
                else
                {
                    CoreBase.Server.AllianceResearch.Cancel(queueKey);
                }
            }
            else
            {
                CoreBase.Server.Research.Cancel(queueKey);
            }
            Back();
            Back();
        }));
        data.Set("noAction", new Action(Back));
        Instance.OpenPanel(IoCSetup.ResolveType<AlertDialog>(), data);
    }

    public static void ShowRemoveBookmark(int bookmarkKey)
    {
        // The yes action backs the alert first, then sends the removal.
        var data = new PanelData();
        data.Set("caption", Language.Bookmarks_Dialog.DeleteBookmark);
        data.Set("text", Language.Bookmarks_Dialog.YouSureDeleteBookmark);
        data.Set("yesText", Language.Common.Yes);
        data.Set("noText", Language.Common.Noo);
        data.Set("yesAction", new Action(() =>
        {
            Back();
            CoreBase.Server.User.RemoveBookmark(bookmarkKey);
        }));
        data.Set("noAction", new Action(Back));
        Instance.OpenPanel(IoCSetup.ResolveType<AlertDialog>(), data);
    }

    public static void ShowDestroyArmor(int armorKey)
    {
        // The yes action sends the dismantle request, then backs twice to close the alert and the
        // panel below it.
        var data = new PanelData();
        data.Set("text", Language.Message.YouSureYouWantToDismantleItemYouWillBeRefundedPartiallyOfMaterialsTakenForItemCreation);
        data.Set("yesText", Language.Common.Yes);
        data.Set("noText", Language.Common.Noo);
        data.Set("yesAction", new Action(() =>
        {
            CoreBase.Server.Craft.DestroyArmor(CoreBase.Game.User.CurrentCityId, armorKey);
            Back();
            Back();
        }));
        data.Set("noAction", new Action(Back));
        Instance.OpenPanel(IoCSetup.ResolveType<AlertDialog>(), data);
    }

    public static void ShowActivateBoostDialog(object item, BoostType boostType, Action yesCliecked)
    {
        // item is stored as object; yesClicked holds the callback.
        var data = new PanelData();
        data.Set("item", item);
        data.Set("boostType", boostType);
        data.Set("yesClicked", yesCliecked);
        Instance.OpenPanel(IoCSetup.ResolveType<ActivateBoostDialog>(), data);
    }

    public static void ShowHasAlreadyActivatedBoostDialog(DictionaryInfo.Item item, Action forceBuyAndUse)
    {
        var data = new PanelData();
        data.Set("item", item);
        data.Set("yesClicked", forceBuyAndUse);
        Instance.OpenPanel(IoCSetup.ResolveType<HasAlreadyActivatedCitySkinDialog>(), data);
    }

    public static void ShowUnitTrainingSpeedup(int cityId, string queueKey)
    {
        var data = new PanelData
        {
            CityId = cityId,
            QueueKey = queueKey
        };
        SoundManager.Instance.PlaySoundByName(SoundInGame.items, string.Empty, null);
        Instance.OpenPanel(typeof(UnitTrainingSpeedupPanel), data);
    }

    public static void CraftSpeedup(int cityId, string queueKey)
    {
        var data = new PanelData
        {
            CityId = cityId,
            QueueKey = queueKey
        };
        SoundManager.Instance.PlaySoundByName(SoundInGame.items, string.Empty, null);
        Instance.OpenPanel(typeof(CraftSpeedupPanel), data);
    }

    public static void StoneCraftSpeedup(int cityId, string queueKey, StoneProvider stoneProvider)
    {
        var data = new PanelData();
        data.CityId = cityId;
        data.QueueKey = queueKey;
        data.Set("stoneProvider", stoneProvider);
        SoundManager.Instance.PlaySoundByName(SoundInGame.items, string.Empty, null);
        Instance.OpenPanel(typeof(JewleryCraftSpeedupPanel), data);
    }

    public static void ShowHospitalSpeedup(int cityId, string queueKey, EmptyHandler function = null)
    {
        var data = new PanelData
        {
            CityId = cityId,
            QueueKey = queueKey
        };
        data.Set("changeVisibility", function);
        SoundManager.Instance.PlaySoundByName(SoundInGame.items, string.Empty, null);
        Instance.OpenPanel(typeof(HospitalSpeedupPanel), data);
    }

    public static void OpenUnitDetails(int cityId, UnitId unitId = UnitId.None, bool isMyUnit = false,
        bool isOnlyInfo = true, bool isDismissal = false, bool isBarrack = false, long unitCount = -1L, int fraction = 0)
    {
        // Units missing from the dictionary are logged and ignored. isDismissal and isBarrack are
        // true only for the user's own units.
        if (!CoreBase.Game.Dictionary.Units.ContainsKey(unitId))
        {
            CoreBase.LogWarning("No unit found in dictionary: {0}", unitId);
            return;
        }
        var data = new PanelData
        {
            CityId = cityId,
        };
        data.Set("unitId", unitId);
        data.Set("isOnlyInfo", isOnlyInfo);
        data.Set("isMyUnit", isMyUnit);
        data.Set("unitCount", unitCount);
        data.Set("isDismissal", isDismissal && isMyUnit);
        data.Set("isBarrack", isBarrack && isMyUnit);
        data.Set("fraction", fraction);
        SoundManager.Instance.PlaySoundByName(SoundInGame.click_base, false, string.Empty, null);
        Instance.OpenPanel(typeof(UnitPanel), data);
    }

    public static void OpenBarrackIsTrainingDialog(int cityId, string queueKey, UnitId uniId, long unitCount, bool isBarrackRemoved)
    {
        SoundManager.Instance.PlaySoundByName(SoundInGame.click_base, false, string.Empty, null);
        var data = new PanelData
        {
            CityId = cityId,
            QueueKey = queueKey
        };
        data.Set("unitId", uniId);
        data.Set("count", unitCount);
        data.Set("isBarrackRemoved", isBarrackRemoved);
        Instance.OpenPanel(IoCSetup.ResolveType<BarrackFullDialog>(), data);
    }

    public static void OpenScrollInfoDialog()
    {
        Instance.OpenPanel(IoCSetup.ResolveType<AllianceCityScrollInfoDialog>());
    }

    public static void ShowAllianceCitySpeedup()
    {
        // QueueKey is read from the alliance city's timer key, through AllianceCity.Data directly.
        var data = new PanelData
        {
            QueueKey = CoreBase.Game.User.AllianceCity.Data.TimerKey
        };
        SoundManager.Instance.PlaySoundByName(SoundInGame.items, string.Empty, null);
        Instance.OpenPanel(IoCSetup.ResolveType<AllianceCitySpeedupPanel>(), data);
    }

    public static void ShowCancelAllianceCityBuildDialog(bool closeAll = false)
    {
        // Confirm dialog for cancelling alliance city construction. On yes: if the city's status
        // is not Enabled, it opens the destroy dialog on top of this alert. Otherwise it deletes
        // the alliance city, then closes all panels or just backs this alert, as closeAll says.
        SoundManager.Instance.PlaySoundByName(SoundInGame.click_base, string.Empty, null);
        OpenAlertDialog(Language.Message.Attention,
            Language.ClanCity.CancelBuildClanCity,
            () =>
            {
                SoundManager.Instance.PlaySoundByName(SoundInGame.click_base, string.Empty, null);
                if (CoreBase.Game.User.AllianceCity.Status != AllianceCityStatus.Enabled)
                {
                    ShowDestroyAllianceCityDialog(false);
                }
                else
                {
                    CoreBase.Server.AllianceCity.DeleteAllianceCity();
                    if (closeAll)
                    {
                        CloseAll();
                    }
                    else
                    {
                        Back();
                    }
                }
            },
            Language.Common.Yes,
            Back,
            Language.Common.Noo,
            true);
    }

    public static void ShowDestroyAllianceCityDialog(bool backToCity = true)
    {
        // The yes action closes all panels first, optionally changes the location to the city,
        // then sends the delete request.
        SoundManager.Instance.PlaySoundByName(SoundInGame.click_base, string.Empty, null);
        OpenAlertDialog(Language.Message.Attention,
            Language.ClanCity.AreYouSureToDestroyClanCity,
            () =>
            {
                SoundManager.Instance.PlaySoundByName(SoundInGame.click_base, string.Empty, null);
                CloseAll();
                if (backToCity)
                {
                    CoreBase.GuiManager.ChangeLocation(GUILocationType.City);
                }
                CoreBase.Server.AllianceCity.DeleteAllianceCity();
            },
            Language.Common.Yes,
            Back,
            Language.Common.Noo,
            true);
    }

    public static void ShowAllianceCityBuildingSpeedup(string queueKey)
    {
        // IsAllianceCityPanel makes this panel count for IsAnyAllianceCityPanelVisible.
        var data = new PanelData
        {
            QueueKey = queueKey,
            IsAllianceCityPanel = true
        };
        SoundManager.Instance.PlaySoundByName(SoundInGame.items, string.Empty, null);
        Instance.OpenPanel(IoCSetup.ResolveType<AllianceCityBuildingSpeedupPanel>(), data);
    }

    public static void ShowAllianceCityConversionSpeedup(AllianceResourceType resultResourceType)
    {
        var data = new PanelData()
        {
            IsAllianceCityPanel = true
        };
        data.Set("resultResouceType", resultResourceType);
        SoundManager.Instance.PlaySoundByName(SoundInGame.items, string.Empty, null);
        Instance.OpenPanel(typeof(AllianceCityConversionSpeedupPanel), data);
    }

    public static void ShowAllianceResearchSpeedup(string queueKey)
    {
        var data = new PanelData
        {
            QueueKey = queueKey,
            IsAllianceCityPanel = true
        };
        SoundManager.Instance.PlaySoundByName(SoundInGame.items, string.Empty, null);
        Instance.OpenPanel(IoCSetup.ResolveType<AllianceResearchSpeedupPanel>(), data);
    }

    public static void OpenResearches(AllianceResearchType type = AllianceResearchType.None, int requiredLevel = -1,
        bool force = false, bool closePanelAfterComplete = false, int tabIndex = 1)
    {
        // Alliance-research overload: it uses the alliance College building, needs no city id, and
        // flags the panel as an alliance city panel.
        var college = DataHelper.GetBuildingByType(AllianceBuildingType.College);
        if (college == null)
        {
            CoreBase.LogError("Failed to find college");
            return;
        }
        var data = new PanelData();
        data.Set("buildingData", college);
        data.Set("requiredLevel", requiredLevel);
        data.Set("tabIndex", tabIndex);
        data.Set("force", force);
        data.Set("closePanelAfterComplete", closePanelAfterComplete);
        data.AllianceResearchType = type;
        data.IsAllianceCityPanel = true;
        Instance.OpenPanel(typeof(AllianceCityBuildingPanel), data);
    }

    public static void OpenRecipePanel(int recipeId, bool closePanelAfterResearch = false)
    {
        var data = new PanelData()
        {
            IsAllianceCityPanel = true
        };
        data.Set("closePanelAfterResearch", closePanelAfterResearch);
        // recipeId must be a key in AllianceCityRecipes.
        data.Set("recipe", CoreBase.Game.Dictionary.AllianceCityRecipes[recipeId]);
        Instance.OpenPanel(IoCSetup.ResolveType<AllianceCityRecipePanel>(), data);
    }

    public static void ShowAllianceCityRecipeSpeedup(int recipeId)
    {
        var data = new PanelData();
        data.Set("recipeId", recipeId);
        data.IsAllianceCityPanel = true;
        SoundManager.Instance.PlaySoundByName(SoundInGame.items, string.Empty, null);
        Instance.OpenPanel(typeof(AllianceCityRecipeSpeedupPanel), data);
    }

    public static void OpenResourceBuyPanel(int cityId, DictionaryInfo.Obtains obtains, double count = 1, double costBonus = 1d)
    {
        // count and costBonus default to 1.
        var data = new PanelData();
        data.CityId = cityId;
        data.Set("obtains", obtains);
        data.Set("count", count);
        data.Set("costBonus", costBonus);
        Instance.OpenPanel(IoCSetup.ResolveType<ResourcesShopPanel>(), data);
    }

    public static void OpenResourceBuyPanel(int cityId, Dictionary<UnitId, DictionaryInfo.RecoveryUnitObtainsData> obtainsList)
    {
        var data = new PanelData();
        data.CityId = cityId;
        data.Set("obtainsList", obtainsList);
        Instance.OpenPanel(IoCSetup.ResolveType<ResourcesShopPanel>(), data);
    }

    public static void OpenBoostPanel()
    {
        SoundManager.Instance.PlaySoundByName(SoundInGame.boost_window_click, string.Empty, null);
        Instance.OpenPanel(typeof(BoostPanel));
    }

    public static void OpenTasksPanel()
    {
        SoundManager.Instance.PlaySoundByName(SoundInGame.tasks, string.Empty, null);
        Instance.OpenPanel(typeof(TasksPanel));
    }

    public static void OpenEventsListPanel()
    {
        SoundManager.Instance.PlaySoundByName(SoundInGame.daily_events, string.Empty, null);
        Instance.OpenPanel(IoCSetup.ResolveType<CompetitionsPanel>());
    }

    public static void OpenEventInfoPanel(int timerId, int tabIndex = 0)
    {
        // timerId must be a key in Competitions. Completed kingdom competitions get their own
        // sound; every other case gets the tasks sound.
        var competition = CoreBase.Game.User.Competitions[timerId];
        if (competition.IsKingdom && competition.CompetitionStatus==CompetitionStatus.Completed)
        {
            SoundManager.Instance.PlaySoundByName(SoundInGame.kb_competition_complete, string.Empty, null);
        }
        else
        {
            SoundManager.Instance.PlaySoundByName(SoundInGame.tasks, string.Empty, null);
        }
        // The panel's tabs read the opened competition as they build: this one, until its open info comes.
        if (CoreBase.Game.User.CompetitionOpened == null || CoreBase.Game.User.CompetitionOpened.TimerId != timerId)
        {
            CoreBase.Game.User.CompetitionOpened = competition;
        }
        var data = new PanelData();
        data.Set("timerId", timerId);
        data.Set("tabIndex", tabIndex);
        Instance.OpenPanel(IoCSetup.ResolveType<CompetitionInfoPanel>(), data);
    }

    public static void OpenBookmarksPanel(bool forMail, bool backOnClose = false)
    {
        var data = new PanelData();
        data.Set("forMail", forMail);
        data.Set("BackOnClose", backOnClose);
        Instance.OpenPanel(IoCSetup.ResolveType<BookmarksPanel>(), data);
    }

    public static void OpenBoostShop(BoostType type)
    {
        var data = new PanelData();
        data.Set("BoostType", type);
        Instance.OpenPanel(IoCSetup.ResolveType<BoostShopPanel>(), data);
    }

    public static void OpenDailyBonusPanel()
    {
        Instance.OpenPanel(IoCSetup.ResolveType<ChestPanel>(), new PanelData());
    }

    public static void OpenDailyLoginBonusPanel()
    {
        Instance.OpenPanel(IoCSetup.ResolveType<DailyLoginBonusPanel>(), new PanelData());
        SoundManager.Instance.PlaySoundByName(SoundInGame.reward_for_loyality, string.Empty, null);
    }

    public static void OpenMails()
    {
        var data = new PanelData();
        Instance.OpenPanel(IoCSetup.ResolveType<MailPanel>(), data);
    }

    public static void ChangePlayerName()
    {
        Instance.OpenPanel(IoCSetup.ResolveType<ChangePlayerNamePanelOld>(), new PanelData());
    }

    public static void DeleteUserProfile(int step = 0)
    {
        var data = new PanelData();
        data.Set("step", step);
        Instance.OpenPanel(IoCSetup.ResolveType<DeleteProfilePanel>(), data);
    }

    public static void OpenBlackList()
    {
        Instance.OpenPanel(IoCSetup.ResolveType<BlackListPanel>());
    }

    public static void OpenUserInfoDialog(BlacklistUserData user)
    {
        var data = new PanelData();
        // Both overloads open the same dialog type; the type key tells it which list the user
        // comes from.
        data.Set("type", UserInfoDialogType.Blacklist);
        data.Set("user", user);
        Instance.OpenPanel(IoCSetup.ResolveType<UserInfoDialog>(), data);
    }

    public static void OpenUserInfoDialog(ContactData user)
    {
        var data = new PanelData();
        data.Set("type", UserInfoDialogType.Contacts);
        data.Set("user", user);
        Instance.OpenPanel(IoCSetup.ResolveType<UserInfoDialog>(), data);
    }

    public static void OpenAddUserContactDialog(UserData user)
    {
        var data = new PanelData();
        data.Set("user", user);
        Instance.OpenPanel(IoCSetup.ResolveType<AddContactDialog>(), data);
    }

    public static void OpenAddBlacklistUserDialog(UserData user)
    {
        var data = new PanelData();
        data.Set("user", user);
        Instance.OpenPanel(IoCSetup.ResolveType<AddBlacklistUserDialog>(), data);
    }

    public static void OpenAboutGame()
    {
        Instance.OpenPanel(IoCSetup.ResolveType<AboutGamePanel>());
    }

    public static void OpenHowToPlayDialog()
    {
        Instance.OpenPanel(typeof(HowToPlayPanel));
    }

    public static void OpenHelpDialog()
    {
        Instance.OpenPanel(IoCSetup.ResolveType<HelpPanel>());
    }

    public static void OpenGoogleSignIn()
    {
        Instance.OpenPanel(IoCSetup.ResolveType<GoogleSignInPanel>());
    }

    public static void OpenPlayerProfile()
    {
        // Opens the castle's panel on tab 1. A missing castle is only logged.
        var castle = DataHelper.GetBuildingByType(DictionaryInfo.BuildingType.Castle, CoreBase.Game.User.CurrentCityId);
        if (castle == null)
        {
            CoreBase.LogError("Failed to find palace");
            return;
        }
        var data = new PanelData
        {
            CityId = CoreBase.Game.User.CurrentCityId
        };
        data.Set("buildingData", castle);
        data.Set("tabIndex", 1);
        Instance.OpenPanel(typeof(BuildingPanel), data);
    }

    public static void OpenHeroPanel(int tabIndex = 1)
    {
        // Same pattern with the PalaceWarrior building; tabIndex defaults to 1.
        var hero = DataHelper.GetBuildingByType(DictionaryInfo.BuildingType.PalaceWarrior, CoreBase.Game.User.CurrentCityId);
        if (hero == null)
        {
            CoreBase.LogError("Failed to find hero");
            return;
        }
        var data = new PanelData
        {
            CityId = CoreBase.Game.User.CurrentCityId
        };
        data.Set("buildingData", hero);
        data.Set("tabIndex", tabIndex);
        Instance.OpenPanel(typeof(BuildingPanel), data);
    }

    public static void OpenCraft()
    {
        // Without a forge, an alert names the building that has to be constructed. With one, the
        // forge panel opens after the forge sound.
        var forge = DataHelper.GetBuildingByType(DictionaryInfo.BuildingType.Forge, CoreBase.Game.User.CurrentCityId);
        if (forge == null)
        {
            var buildingName = DataHelper.GetBuildingName(DataHelper.GetBuildingInfo(DictionaryInfo.BuildingType.Forge));
            var text = string.Format(Language.Message.ToPerformThisActionYouHaveToConstructBuildingN, buildingName);
            OpenAlertDialog(string.Empty, text, Back, Language.Common.Close);
        }
        else
        {
            SoundManager.Instance.PlaySoundByName(SoundInGame.smithy_click, string.Empty, null);
            var data = new PanelData
            {
                CityId = CoreBase.Game.User.CurrentCityId
            };
            data.Set("buildingData", forge);
            Instance.OpenPanel(typeof(BuildingPanel), data);
        }
    }

    public static void OpenJewelry()
    {
        // Same flow as OpenCraft for the Jewelry building, without a sound.
        var jewelry = DataHelper.GetBuildingByType(DictionaryInfo.BuildingType.Jewelry, CoreBase.Game.User.CurrentCityId);
        if (jewelry == null)
        {
            var buildingName = DataHelper.GetBuildingName(DataHelper.GetBuildingInfo(DictionaryInfo.BuildingType.Jewelry));
            var text = string.Format(Language.Message.ToPerformThisActionYouHaveToConstructBuildingN, buildingName);
            OpenAlertDialog(string.Empty, text, Back, Language.Common.Close);
        }
        else
        {
            var data = new PanelData
            {
                CityId = CoreBase.Game.User.CurrentCityId
            };
            data.Set("buildingData", jewelry);
            Instance.OpenPanel(typeof(BuildingPanel), data);
        }
    }

    public static void OpenRuneShop()
    {
        // Goes through OpenBuildingPanel, so the building sound plays and tab 1 is selected.
        var building = DataHelper.GetBuildingByType(DictionaryInfo.BuildingType.RuneShop, CoreBase.Game.User.CurrentCityId);
        if (building == null)
        {
            var buildingName = DataHelper.GetBuildingName(DataHelper.GetBuildingInfo(DictionaryInfo.BuildingType.RuneShop));
            var text = string.Format(Language.Message.ToPerformThisActionYouHaveToConstructBuildingN, buildingName);
            OpenAlertDialog(string.Empty, text, Back, Language.Common.Close);
        }
        else
        {
            OpenBuildingPanel(building, 1);
        }
    }
    
    public static void OpenCounselorPlace()
    {
        // Same flow as OpenRuneShop for the Council building.
        var building = DataHelper.GetBuildingByType(DictionaryInfo.BuildingType.Council, CoreBase.Game.User.CurrentCityId);
        if (building == null)
        {
            var buildingName = DataHelper.GetBuildingName(DataHelper.GetBuildingInfo(DictionaryInfo.BuildingType.Council));
            var text = string.Format(Language.Message.ToPerformThisActionYouHaveToConstructBuildingN, buildingName);
            OpenAlertDialog(string.Empty, text, Back, Language.Common.Close);
        }
        else
        {
            OpenBuildingPanel(building, 1);
        }
    }

    public static void OpenStoneCraft(StoneProvider provider)
    {
        // Both the building type and the combine tab come from the provider.
        var building = DataHelper.GetBuildingByType(provider.BuildingType, CoreBase.Game.User.CurrentCityId);
        if (building == null)
        {
            var buildingName = DataHelper.GetBuildingName(DataHelper.GetBuildingInfo(provider.BuildingType));
            var text = string.Format(Language.Message.ToPerformThisActionYouHaveToConstructBuildingN, buildingName);
            OpenAlertDialog(string.Empty, text, Back, Language.Common.Close);
        }
        else
        {
            var data = new PanelData
            {
                CityId = CoreBase.Game.User.CurrentCityId
            };
            data.Set("buildingData", building);
            data.Set("tabIndex", provider.CombineTabIndex);
            Instance.OpenPanel(typeof(BuildingPanel), data);
        }
    }

    public static void OpenMarchPanel()
    {
        // Command center on tab 2. OpenGarrisonPanel below uses tab 3 of the same building.
        var commandCenter =
            DataHelper.GetBuildingByType(DictionaryInfo.BuildingType.CommandCenter, CoreBase.Game.User.CurrentCityId);
        if (commandCenter == null)
        {
            CoreBase.LogError("Failed to find march");
            return;
        }
        var data = new PanelData
        {
            CityId = CoreBase.Game.User.CurrentCityId
        };
        data.Set("buildingData", commandCenter);
        data.Set("tabIndex", 2);
        Instance.OpenPanel(typeof(BuildingPanel), data);
    }

	public static void OpenGarrisonPanel()
	{
		var commandCenter =
			DataHelper.GetBuildingByType(DictionaryInfo.BuildingType.CommandCenter, CoreBase.Game.User.CurrentCityId);
		if (commandCenter == null)
		{
			CoreBase.LogError("Failed to find march");
			return;
		}
		var data = new PanelData
		{
			CityId = CoreBase.Game.User.CurrentCityId
		};
		data.Set("buildingData", commandCenter);
		data.Set("tabIndex", 3);
		Instance.OpenPanel(typeof(BuildingPanel), data);
	}

    public static void OpenEmbassyPanel(int tabIndex = 1)
    {
        // Embassy panel on the given tab. A missing embassy is only logged.
        var embassy =
            DataHelper.GetBuildingByType(DictionaryInfo.BuildingType.Embassy, CoreBase.Game.User.CurrentCityId);
        if (embassy == null)
        {
            CoreBase.LogError("Failed to find march");
            return;
        }
        var data = new PanelData
        {
            CityId = CoreBase.Game.User.CurrentCityId
        };
        data.Set("buildingData", embassy);
        data.Set("tabIndex", tabIndex);
        Instance.OpenPanel(typeof(BuildingPanel), data);
    }

    public static void OpenNavigation()
    {
        // Watchtower panel on tab 1.
        var watchtower = DataHelper.GetBuildingByType(DictionaryInfo.BuildingType.Watchtower, CoreBase.Game.User.CurrentCityId);
        if (watchtower == null)
        {
            CoreBase.LogError("Failed to find navigator");
            return;
        }
        var data = new PanelData
        {
            CityId = CoreBase.Game.User.CurrentCityId
        };
        data.Set("buildingData", watchtower);
        data.Set("tabIndex", 1);
        Instance.OpenPanel(typeof(BuildingPanel), data);
    }

    public static void ShowRateUsDialog(int reason)
    {
        // Does nothing when RateUsEnabled is off; the reason code passes through.
        if (!CoreBase.Params.RateUsEnabled)
            return;
        var data = new PanelData();
        data.Set("reason", reason);
        Instance.OpenPanel(IoCSetup.ResolveType<RateUsDialog>(), data);
        SoundManager.Instance.PlaySoundByName(SoundInGame.game_rate, string.Empty, null);
    }

    public static void OpenMiningInfoDialog(PanelData data = null)
    {
        // data may be null, in which case OpenPanel creates an empty PanelData.
        Instance.OpenPanel(IoCSetup.ResolveType<InfoDialog>(), data);
    }

    public static void OpenMonsterDenInfoDialog(LocationData locationData)
    {
        var data = new PanelData();
        data.Set("locationData", locationData);
        Instance.OpenPanel(IoCSetup.ResolveType<InfoMonsterDenPanel>(), data);
    }

    public static void OpenCityRelocationConditionsDialog(Point worldPoint, Action<Point> relocateCallback)
    {
        var data = new PanelData();
        data.Set("caption", Language.Message.Attention);
        data.Set("relocateCallback", relocateCallback);
        data.Set("relocatePoint", worldPoint);
        Instance.OpenPanel(IoCSetup.ResolveType<CityRelocationConditionsDialog>(), data);
    }

    public static void OpenSentinelPanel(LocationType locationType, int tabIndex = -1)
    {
        // Uses LocationKind.Default.
        OpenSentinelPanel(locationType, LocationKind.Default, tabIndex);
    }
    
    public static void OpenSentinelPanel(LocationType locationType, LocationKind locationKind, int tabIndex = -1)
    {
        // Returns silently when the current city has no watchtower. tabIndex is set only when not
        // -1.
        var building = DataHelper.GetBuildingByType(DictionaryInfo.BuildingType.Watchtower, CoreBase.Game.User.CurrentCityId);
        if (building == null)
        {
            return;
        }
        var data = new PanelData
        {
            CityId = building.CityId,
            PlacementId = building.PlacementId
        };
        data.Set("buildingData", building);
        data.Set("locationType", locationType);
        data.Set("locationKind", locationKind);
        if (tabIndex != -1)
        {
            data.Set("tabIndex", tabIndex);
        }
        SoundManager.Instance.PlaySoundByBuildingType(building.Building.Type);
        Instance.OpenPanel(typeof(BuildingPanel), data);
    }

    public static void ShowRestoreOnStartDialog(ParameterHandler<bool> callback)
    {
        var data = new PanelData();
        data.Set("callback", callback);
        Instance.OpenPanel(typeof(Social.RestoreOnStartPanel), data);
    }

    public static void OpenAlertDialog(string caption, string text, Action yesAction,
        string yesText = null, Action noAction = null, string noText = null, bool showCloseXButton = false)
    {
        // Convenience overload that packs its arguments into an AlertDialogData.
        OpenAlertDialog(new AlertDialogData(caption, text, yesAction, yesText, noAction,
            noText, showCloseXButton));
    }

    public static void OpenJewelSlotErrorDialog(string text)
    {
        var panel = new PanelData();
        panel.Set("text", text);
        Instance.OpenPanel(typeof(JewelSlotAlertDialog), panel);
    }

    public static void OpenAlertDialog(AlertDialogData dialogData)
    {
        // Copies AlertDialogData into PanelData for an AlertDialog. An empty yes or no text is
        // filled from Language.Common when it is loaded, which changes the object passed in.
        // noAction and noText are set only together with a NoAction. closeAction, warning and
        // point are set only when present; parentControl is always set, even to null.
        if (string.IsNullOrEmpty(dialogData.NoText) && Language.Common != null)
        {
            dialogData.NoText = Language.Common.Noo;
        }
        if (string.IsNullOrEmpty(dialogData.YesText) && Language.Common != null)
        {
            dialogData.YesText = Language.Common.Yes;
        }
        var data = new PanelData();
        data.Set("caption", dialogData.Caption);
        data.Set("text", dialogData.Text);
        data.Set("showCloseXButton", dialogData.ShowCloseXButton);
        data.Set("yesAction", dialogData.YesAction);
        data.Set("yesText", dialogData.YesText);
        data.Set("hideYesButton", dialogData.HideYesButton);
        if (dialogData.NoAction != null)
        {
            data.Set("noAction", dialogData.NoAction);
            data.Set("noText", dialogData.NoText);
        }
        if (dialogData.CloseAction != null)
        {
            data.Set("closeAction", dialogData.CloseAction);
        }
        data.Set("parentControl", dialogData.ParentControl);
        if (!string.IsNullOrEmpty(dialogData.WarningMessage))
        {
            data.Set("warning", dialogData.WarningMessage);
        }
        if(dialogData.Point!=null){
            data.Set("point",dialogData.Point);
        }
        Instance.OpenPanel(IoCSetup.ResolveType<AlertDialog>(), data);
    }

    public static void OpenAlertWithoutYesButton(string caption, string text, Action noAction = null,
        string noText = null, bool showCloseXButton = false, Action closeXAction = null)
    {
        // Builds an AlertDialogData with no yes action and HideYesButton set. closeXAction becomes
        // CloseAction when given.
        var data = new AlertDialogData(caption, text, null, null, noAction,
            noText, showCloseXButton);
        data.HideYesButton = true;
        if (closeXAction != null)
        {
            data.CloseAction = closeXAction;
        }
        OpenAlertDialog(data);
    }

    public static void OpenDignityAlert(UserData user, DignityId dignityId, Action yesAction, Action noAction)
    {
        var data = new PanelData();
        // The text is the title-assignment format wrapped in bracketed color markup closed by [-].
        // The user name fills {0} and the title for dignityId fills {1}, each in its own color
        // tag.
        data.Set("text", string.Format("[dca563]" + Language.PlaceOfPower_Title_Dialog.AssignToJarlNTitleN + "[-]",
            "[ffe49c]" + DataHelper.GetUserName(user) + "[-]",
            "[ffe49c]" + Language.PlaceOfPower_Title_Dialog.Titles_Name[(int)dignityId].Value + "[-]"));
        data.Set("showCloseXButton", false);
        data.Set("yesAction", yesAction);
        data.Set("yesText", Language.Common.Yes);
        data.Set("noAction", noAction);
        data.Set("noText", Language.Common.Noo);
        data.Set("dignityId", dignityId);
        data.Set("userData", user);
        Instance.OpenPanel(IoCSetup.ResolveType<AlertDialog>(), data);
    }

    public static void OpenEffectDignityAlert(EffectDignityTarget target, int dignityId, Action yesAction, Action noAction)
    {
        var data = new PanelData();
        // Same layout for effect dignities: the question, the target name and the title come from
        // target and dignityId.
        data.Set("text", string.Format("[dca563]" + target.GetApplyQuestion() + "[-]",
            "[ffe49c]" + target.GetTargetName() + "[-]",
            "[ffe49c]" + (string)Language.EmperorKingdom.Titles_Name[dignityId] + "[-]"));
        data.Set("caption", target.GetApplyQuestionCaption());
        data.Set("showCloseXButton", false);
        data.Set("yesAction", yesAction);
        data.Set("yesText", Language.EmperorKingdom.PublishBtn);
        data.Set("noAction", noAction);
        data.Set("noText", Language.Common.Cancel);
        data.Set("effectDignityId", dignityId);
        data.Set("effectDignityTarget", target);
        Instance.OpenPanel(IoCSetup.ResolveType<AlertDialog>(), data);
    }

    public static void OpenFBConectAwardDialog()
    {
        Instance.OpenPanel(typeof(FBConnectAwardPanel), new PanelData());
    }

    public static void OpenNotEnoughtMoneyDialog(DynamicControl parentControl=null, string warningMsg=null, int requiredMoney=0)
    {
        var data = new PanelData();
        data.Set("text", Language.Message.ImpossibleToPerformActionNotEnoughGoldGoToBankToBuyGold);
        // Yes backs the alert and then opens the bank with requiredMoney; no backs the alert.
        Action yesAction = () =>
        {
            Back();
            GoToBank(requiredMoney);
        };
        Action noAction = Back;
        data.Set("yesAction", yesAction);
        data.Set("yesText", Language.Common.Yes);
        data.Set("noAction", noAction);
        data.Set("noText", Language.Common.Noo);
        data.Set("parentControl", parentControl);
        if (!string.IsNullOrEmpty(warningMsg))
        {
            data.Set("warning", warningMsg);
        }
        Instance.OpenPanel(IoCSetup.ResolveType<AlertDialog>(), data);
    }

    public static void OpenNotEnoughtMoneyForClanDialog(DynamicControl parentControl = null, string warningMsg = null)
    {
        var data = new PanelData();
        // The text includes the clan creation minimum gold from the Commons dictionary, formatted
        // with a space as the thousands separator.
        data.Set("text",
            string.Format(Language.Message.ForClanCreationPlayerMustHaveGold,
                Helper.FormatNumberWithSeparator((double)CoreBase.Game.Dictionary.Commons[CommonConstants.ClanCreationMinGold].Value, " ", false)));
        Action yesAction = () =>
        {
            Back();
            GoToBank();
        };
        Action noAction = Back;
        data.Set("yesAction", yesAction);
        data.Set("yesText", Language.Common.ToBankBtn);
        data.Set("noAction", noAction);
        data.Set("noText", Language.Common.Close);
        data.Set("parentControl", parentControl);
        if (!string.IsNullOrEmpty(warningMsg))
        {
            data.Set("warning", warningMsg);
        }
        Instance.OpenPanel(IoCSetup.ResolveType<NotEnoughMoneyDialog>(), data);
    }

    public static void OpenWarningDialog(UserWarning userWarning)
    {
        // The enum value minus 1000 indexes the Warnings list, so a value of 1005 reads entry 5.
        OpenWarningDialog((string)Language.Message.Warnings[(int)userWarning - 1000]);
    }

    public static void OpenWarningDialog(string text)
    {
        var data = new PanelData();
        data.Set("text", text);
        // Single-button dialog whose button backs it.
        data.Set("yesAction", new Action(Back));
        data.Set("yesText", Language.Common.Close);
        Instance.OpenPanel(IoCSetup.ResolveType<AlertDialog>(), data);
    }

    public static void OpenNoMoreCountDialog(string text, string maxCountText, string maxCountFormat, int maxCount)
    {
        var data = new PanelData();
        data.Set("caption", Language.Message.Attention);
        data.Set("text", text);
        data.Set("showCloseXButton", true);
        data.Set("yesAction", new Action(Back));
        data.Set("yesText", Language.Common.Close);
        // Adds noMoreText, noMoreCountFmt and noMoreCount on top of a one-button alert.
        data.Set("noMoreText", maxCountText);
        data.Set("noMoreCountFmt", maxCountFormat);
        data.Set("noMoreCount", maxCount);
        Instance.OpenPanel(IoCSetup.ResolveType<AlertDialog>(), data);
    }

    public static void OpenAssaultRequirementsDialog(bool hasMilBlock, bool isAllianceMember, bool enemyIsHighLevel,
        bool enemyIsAllianceMember)
    {
        var data = new PanelData();
        data.Set("hasMilBlock", hasMilBlock);
        data.Set("isAllianceMember", isAllianceMember);
        data.Set("enemyIsHighLevel", enemyIsHighLevel);
        data.Set("enemyIsAllianceMember", enemyIsAllianceMember);
        Instance.OpenPanel(IoCSetup.ResolveType<AssaultRequirementsDialog>(), data);
    }

    public static void OpenAssaultRequirementsDialog(bool hasMilBlock, bool isAllianceMember)
    {
        var data = new PanelData();
        data.Set("hasMilBlock", hasMilBlock);
        data.Set("isAllianceMember", isAllianceMember);
        // The short overload sets hideEnemyRequired instead of the two enemy flags.
        data.Set("hideEnemyRequired", true);
        Instance.OpenPanel(IoCSetup.ResolveType<AssaultRequirementsDialog>(), data);
    }

    public static void OpenAssaultStartDialog(AssaultData assaultData)
    {
        var data = new PanelData();
        data.Set("assaultData", assaultData);
        Instance.OpenPanel(IoCSetup.ResolveType<AssaultStartDialog>(), data);
    }

    public static void GoToBank(int requiredMoney = 0)
    {
        // Goes through OpenBank, so the billing trigger fires.
        OpenBank(requiredMoney);
    }

    public static void OpenQueueBusyDialog(string caption, string text)
    {
        OpenAlertDialog(caption,
            text,
            Back,
            Language.Common.Close);
    }

    public static void ShowError(string caption, string text, string errorCode = null, string buttonText = null, Action buttonAction = null, string additionalMessage = "")
    {
        var data = new PanelData();
        data.Set("caption", caption);
        data.Set("text", text);
        data.Set("errorCode", errorCode);
        data.Set("buttonText", buttonText);
        data.Set("buttonAction", buttonAction);
        data.Set("additionalMessage", additionalMessage);
        // Opens a ConnectionErrorDialog, the dialog that CloseAll keeps and BackInternal guards.
        // IsPanelOpening is cleared first so a pending open cannot drop it; a view switch after
        // the game has started still can.
        Instance.IsPanelOpening = false;
        Instance.OpenPanel(IoCSetup.ResolveType<ConnectionErrorDialog>(), data);
    }

    public static void ShowBannedAlert(BanReason reason, string caption, string text, string errorCode = null, string buttonText = null, Action buttonAction = null, string additionalMessage = "")
    {
        var data = new PanelData();
        data.Set("caption", caption);
        data.Set("text", text);
        data.Set("errorCode", errorCode);
        data.Set("buttonText", buttonText);
        data.Set("buttonAction", buttonAction);
        data.Set("additionalMessage", additionalMessage);
        data.Set("banReason", reason);
        // Same as ShowError with banReason added, opening a BannedAlertDialog.
        Instance.IsPanelOpening = false;
        Instance.OpenPanel(IoCSetup.ResolveType<BannedAlertDialog>(), data);
    }

    public static void ShowPlayerLessThanLevelSixDialog(DynamicControl parentControl, WorldLocationData worldLocationData,
        MarchType marchType, AssaultData assaultData = null)
    {
        // Confirm alert for attacking a city below level six. Yes backs the alert, then stops with
        // a warning if the target belongs to an alliance member, or if the stored location differs
        // in both type and city. It stops silently if MarchManager forbids the attack or the
        // march. Otherwise it opens the next step chosen by marchType, reusing this PanelData.
        var data = new PanelData();
        data.Set("caption", Language.Message.Attention);
        data.Set("text", Language.Message.AttackCityLvlLessSix);
        data.Set("yesText", Language.Common.Yes);
        Action noAction = () =>
        {
            Back();
            SoundManager.Instance.PlaySoundByName(SoundInGame.window_close, string.Empty, null);
        };
        data.Set("noAction", noAction);
        data.Set("noText", Language.Common.Noo);
        data.Set("marchType", marchType);
        data.WorldLocation = worldLocationData;
        Action yesAction = () =>
        {
            Back();
            if (DataHelper.IsAllianceMember(data.WorldLocation))
            {
                OpenAlertDialog(Language.Message.Attention, (string) Language.Message.Warnings[17],
                    Back, Language.Common.Close);
                return;
            }
            // data.WorldLocation is read when the button is clicked and compared with the location
            // passed in.
            if (data.WorldLocation.Data.Type != worldLocationData.Data.Type
                && data.WorldLocation.Data.CityId != worldLocationData.Data.CityId)
            {
                OpenAlertDialog(Language.Message.Attention, (string) Language.Message.Warnings[19],
                    Back, Language.Common.Close);
                return;
            }
            if (!MarchManager.CanAttackCity(data.WorldLocation.Data))
            {
                return;
            }
            if (!MarchManager.CanSendMarch(CoreBase.Game.User.CurrentCityId, true))
            {
                return;
            }

            // AssaultCreator opens start-time selection. AssaultReinforcement reads assaultData
            // for its time id, so assaultData must be set. Every other march type sends units.
            if (marchType == MarchType.AssaultCreator)
            {
                data.CityId = CoreBase.Game.User.CurrentCityId;
                Instance.OpenPanel(IoCSetup.ResolveType<SelectAssaultStartTimePanel>(), data);
            }
            else if (marchType == MarchType.AssaultReinforcement)
            {
                data.Set("assaultData", assaultData);
                data.Set("startTime", assaultData.TimeId);
                data.CityId = CoreBase.Game.User.CurrentCityId;
                Instance.OpenPanel(IoCSetup.ResolveType<WorldSendAssaultPanel>(), data);
            }
            else
            {
                ShowWorldSendUnitsPanel(data.WorldLocation, marchType);
            }
        };
        data.Set("yesAction", yesAction);
        Instance.OpenPanel(IoCSetup.ResolveType<AlertDialog>(), data);
    }

    public static void ShowMarchSpeedup(int cityId, string queueKey)
    {
        var data = new PanelData
        {
            CityId = cityId,
            QueueKey = queueKey
        };
        SoundManager.Instance.PlaySoundByName(SoundInGame.items, string.Empty, null);
        Instance.OpenPanel(IoCSetup.ResolveType<MarchSpeedupPanel>(), data);
    }

    public static void ShowWorldSendUnitsPanel(WorldLocationData location, MarchType type)
    {
        var data = new PanelData
        {
            CityId = CoreBase.Game.User.CurrentCityId,
            WorldLocation = location,
        };
        data.Set("marchType", type);
        Instance.OpenPanel(IoCSetup.ResolveType<WorldSendUnitsPanelWithBonuses>(), data);
    }

    public static void OpenMarchDetails(MarchBaseData march)
    {
        var data = new PanelData
        {
            CityId = march.CityId
        };
        data.Set("march", march);
        Instance.OpenPanel(IoCSetup.ResolveType<CommandCenterMarchDetailPanel>(), data);
    }

    public static void OpenReinforceDetails(ReinforceData reinforce)
    {
        var data = new PanelData
        {
            CityId = reinforce.CityId
        };
        data.Set("reinforce", reinforce);
        Instance.OpenPanel(IoCSetup.ResolveType<CommandCenterReinforceDetailPanel>(), data);
    }

    public static void OpenEmbassyReinforceDetails(ReinforceData reinforce, bool showHero = true,
        bool isWonderPanel = false, bool withTop = true, WorldLocationData worldLocation = null)
    {
        var data = new PanelData
        {
            CityId = reinforce.CityId
        };
        data.Set("reinforce", reinforce);
        data.Set("showHero", showHero);
        data.Set("isWonderPanel", isWonderPanel);
        data.Set("withTop", withTop);
        // worldLocation is set only when given.
        if (worldLocation != null)
        {
            data.WorldLocation = worldLocation;
        }
        Instance.OpenPanel(IoCSetup.ResolveType<EmbassyReinforceDetailPanel>(), data);
    }

    public static void OpenEmbassyReinforceDetails(ReinforceEventData reinforceData, bool showHero = true,
        bool isWonderPanel = false, bool withTop = true)
    {
        // Uses the leader's defence from the event data and adds totalUnitsInWonder.
        var data = new PanelData
        {
            CityId = reinforceData.LeaderAllDefence.CityId
        };
        data.Set("reinforce", reinforceData.LeaderAllDefence);
        data.Set("totalUnitsInWonder", reinforceData.TotalUnitsInWonder);
        data.Set("showHero", showHero);
        data.Set("isWonderPanel", isWonderPanel);
        data.Set("withTop", withTop);
        Instance.OpenPanel(IoCSetup.ResolveType<EmbassyReinforceDetailPanel>(), data);
    }

    public static void OpenCancelMarchDialog(MarchBaseData march)
    {
        var data = new PanelData
        {
            CityId = march.CityId
        };
        data.Set("march", march);
        Instance.OpenPanel(IoCSetup.ResolveType<MarchCancelDialog>(), data);
    }

    public static void OpenSendResourcePanel(ResourceRecipientData recipientData, int cityId)
    {
        SoundManager.Instance.PlaySoundByName(SoundInGame.click_base, string.Empty, null);
        var data = new PanelData();
        data.Set("cityId", cityId);
        data.Set("recipient", recipientData);
        Instance.OpenPanel(IoCSetup.ResolveType<SendResourcesPanel>(), data);
    }

    public static void OpenSendResourcePanel(AllianceMemberData member, int cityId)
    {
        OpenSendResourcePanel(new ResourceRecipientData(member), cityId);
    }

    public static void ShowWorldLocationDialog(WorldLocationData location, Point pt)
    {
        // Shows the dialog for a world map cell. A null location, or one without Data, becomes an
        // empty location at pt. On cells whose type is 0 in the kingdom grid, empty, default and
        // common city locations are ignored. Throne-kingdom points go to ThroneLocationManager,
        // and monsters without competition info are ignored.
        if (location == null || location.Data == null)
        {
            location = new WorldLocationData(pt, null);
        }

        // The bounds are checked before the kingdom grid is indexed with pt.X and pt.Y.
        if (pt.X < 0 || pt.X > 511 || pt.Y < 0 || pt.Y > 1023)
        {
            return;
        }

        // pt.Z selects the kingdom. Without kingdom info the cell check is skipped.
        var kingdomInfo = KingdomHelper.GetKingdom(pt.Z);
        if (kingdomInfo != null)
        {
            if (kingdomInfo.cellType[pt.X, pt.Y] == 0)
            {
                if (location.Data == null || location.Data.Type == LocationType.CommonUserCity || location.Data.Type == LocationType.Default)
                {
                    return;
                }
            }
        }
        
        if (DataHelper.IsThroneKingdom(pt))
        {
            ThroneLocationManager.ShowDialog(location);
            return;
        }

        if ((location.Data != null) && location.Data.Type == LocationType.Monster)
        {
            var monsterData = CoreBase.Game.CompetitionsManager.GetMonsterInformation(location.Data.MonsterId, location.Data.MonsterTimeId);
            if(monsterData == null)
                return;
        }
        
        PanelData data = new PanelData ();
        data.CityId = CoreBase.Game.User.CurrentCityId;
        data.WorldLocation = location;
        Instance.OpenPanel(IoCSetup.ResolveType<WorldLocationDialog>(), data);
    }

    public static void ShowWorldLocationEditBookmarkDialog(WorldLocationData location, bool bookmarkEdit = false, Point point = null)
    {
        var data = new PanelData();
        data.CityId = CoreBase.Game.User.CurrentCityId;
        // A non-null location is stored; otherwise only the bare point is passed.
        if (location != null)
        {
            data.WorldLocation = location;
        }
        else
        {
            data.WorldLocationPoint = point;
        }
        data.Set ("BookmarkEdit", bookmarkEdit);

        Instance.OpenPanel(IoCSetup.ResolveType<WorldLocationEditBookmarkDialog>(), data);
    }

    public static void ShowSimpleResourceShopPanel(ItemType itemType)
    {
        var data = new PanelData
        {
            CityId = CoreBase.Game.User.CurrentCityId
        };
        data.Set("itemType", itemType);
        Instance.OpenPanel(IoCSetup.ResolveType<SimpleResourcesShopPanel>(), data);
    }

    public static void ShowGoToPositionDialog()
    {
        Instance.OpenPanel(IoCSetup.ResolveType<GoToPositionDialog>());
    }

    public static void ShowWorldWonderDialog(WorldLocationData location)
    {
        var data = new PanelData
        {
            CityId = CoreBase.Game.User.CurrentCityId,
            WorldLocation = location,
        };
        Instance.OpenPanel(IoCSetup.ResolveType<WorldWonderLocationDialog>(), data);
        SoundManager.Instance.PlaySoundByName(SoundInGame.window_place_of_power, string.Empty, null);
    }

    public static void ShowWorldWonderPanel(WorldLocationData worldLocation, int kingdomId = -1, bool showDignityTab = false)
    {
        var data = new PanelData();
        if (worldLocation != null)
        {
            data.WorldLocation = worldLocation;
        }
        // kingdomId is -1 when the caller gives none.
        data.Set ("showDignityTab", showDignityTab);
        data.Set ("kingdomId", kingdomId);
        Instance.OpenPanel(IoCSetup.ResolveType<WorldWonderPanel>(), data);
        SoundManager.Instance.PlaySoundByName(SoundInGame.enter_place_of_power, string.Empty, null);
    }

    public static void ShowWorldThronePanel(WorldLocationData worldLocation, bool showDignityTab = false)
    {
        var data = new PanelData();
        if (worldLocation != null)
        {
            data.WorldLocation = worldLocation;
        }
        data.Set ("showDignityTab", showDignityTab);
        Instance.OpenPanel(IoCSetup.ResolveType<WorldThronePanel>(), data);
        SoundManager.Instance.PlaySoundByName(SoundInGame.enter_place_of_power, string.Empty, null);
    }

    public static void ShowTransferThronePanel(WorldLocationData worldLocation)
    {
        var data = new PanelData();
        if (worldLocation != null)
        {
            data.WorldLocation = worldLocation;
        }
        Instance.OpenPanel(IoCSetup.ResolveType<TransferThronePanel>(), data);
    }

    public static void ShowThroneDignitySelectPanel(EffectDignityTarget effectDignityTarget)
    {
        var data = new PanelData();
        data.Set("target", effectDignityTarget);
        Instance.OpenPanel(IoCSetup.ResolveType<ThroneDignitySelectPanel>(), data);
        SoundManager.Instance.PlaySoundByName(SoundInGame.window_chose_reputes, string.Empty, null);
    }

    public static void ShowDignitySelectPanel(WorldLocationData worldLocation)
    {
        var data = new PanelData();
        data.WorldLocation = worldLocation;
        // worldLocation and its Data must be non-null here, since its user becomes selectedUser.
        data.Set("selectedUser", worldLocation.Data.User);
        Instance.OpenPanel(IoCSetup.ResolveType<DignitySelectPanel>(), data);
        SoundManager.Instance.PlaySoundByName(SoundInGame.window_chose_reputes, string.Empty, null);
    }

    public static void OpenMoveCityWithAllianceDialog(Action yesAction)
    {
        var data = new PanelData();
        data.Set("yesAction", yesAction);
        Instance.OpenPanel(typeof(MoveCityWithAllianceDialog), data);
    }

    public static void OpenScanShieldDialog(WorldLocationData worldLocationData)
    {
        SoundManager.Instance.PlaySoundByName(SoundInGame.click_base, string.Empty, null);
        var data = new PanelData();
        data.WorldLocation = worldLocationData;
        Instance.OpenPanel(IoCSetup.ResolveType<ScanShieldDialog>(), data);
    }

    public static void OpenLocationShieldPanel(MarchData march)
    {
        SoundManager.Instance.PlaySoundByName(SoundInGame.click_base, string.Empty, null);
        PanelData data = new PanelData();
        data.Set("march", march);
        Instance.OpenPanel(IoCSetup.ResolveType<LocationShieldPanel>(), data);
    }

    public static void OpenAssaultDetailPanel(AssaultData assaultData = null)
    {
        PanelData data = new PanelData();
        data.Set("AssaultData", assaultData);
        Instance.OpenPanel(IoCSetup.ResolveType<AssaultDetailsPanel_v2>(), data);
    }

    public static void OpenQuestList()
    {
        SoundManager.Instance.PlaySoundByName(SoundInGame.quests_window_click, string.Empty, null);
        Instance.OpenPanel(IoCSetup.ResolveType<QuestListPanel>(), new PanelData());
    }

    public static void OpenQuest(DictionaryInfo.QuestBase quest)
    {
        // Only the quest id is passed, as QuestKey.
        var data = new PanelData{QuestKey = quest.Id};
        Instance.OpenPanel(IoCSetup.ResolveType<QuestPanel>(), data);
    }

    public static void OpenDailyQuestInfo()
    {
        Instance.OpenPanel(IoCSetup.ResolveType<DailyQuestBonusDialog>());
    }

    public static void ShowTaskSpeedup(string queueKey)
    {
        var data = new PanelData
        {
            QueueKey = queueKey
        };
        SoundManager.Instance.PlaySoundByName(SoundInGame.items, string.Empty, null);
        Instance.OpenPanel(typeof(TaskSpeedupPanel), data);
    }

    public static void ShowCraftSpeedup(string key)
    {
        var data = new PanelData
        {
            CityId = CoreBase.Game.User.CurrentCityId,
            QueueKey = key
        };
        SoundManager.Instance.PlaySoundByName(SoundInGame.items, string.Empty, null);
        Instance.OpenPanel(typeof(CraftSpeedupPanel), data);
    }

    public static void ShowDisassembleDialog(ArmorData armorData, string text, bool isEquiped, HumanDataProvider humanData)
    {
        var data = new PanelData();
        data.ArmorData = armorData;
        data.Set("mainText", text);
        data.Set("isEquiped", isEquiped);
        data.HumanProvider = humanData;
        Instance.OpenPanel(typeof(DisassembleItemDialog), data);
    }

    public static void OpenExtendInventoryDialog()
    {
        Instance.OpenPanel(IoCSetup.ResolveType<ExtendArmorInventoryDialog>());
    }

    public static void ShowHeroChangeName(int cityId)
    {
        SoundManager.Instance.PlaySoundByName(SoundInGame.click_base, false, string.Empty, null);
        Instance.OpenPanel(typeof(RenameHeroDialog), new PanelData { CityId = cityId });
    }

    public static void ShowHeroChangeView(int cityId)
    {
        Instance.OpenPanel(IoCSetup.ResolveType<ChangeSkinPanel>(), new PanelData { CityId = cityId });
    }

    public static void ShowHeroCharacteristics(int cityId)
    {
        Instance.OpenPanel(IoCSetup.ResolveType<HeroCharacteristicsPanel>(), new PanelData { CityId = cityId });
    }

    public static void ShowHeroSetCharacteristics(int cityId, int setId)
    {
        var data = new PanelData();
        data.Set("cityId", cityId);
        data.Set("setId", setId);
        Instance.OpenPanel(typeof(HeroSetCharacteristicsPanel), data);
    }

    public static void ShowHeroSkillsCategoryPanel(int cityId, int tabIndex = 0)
    {
        var data = new PanelData { CityId = cityId };
        data.Set("tabIndex", tabIndex);
        Instance.OpenPanel(IoCSetup.ResolveType<HeroSkillsCategoryPanel>(), data);
    }

    public static void ShowHeroSetSkillsCategoryPanel(int cityId, int setId)
    {
        var data = new PanelData { CityId = cityId };
        data.Set("setId", setId);
        data.Set("notEditable", true);
        Instance.OpenPanel(IoCSetup.ResolveType<HeroSkillsCategoryPanel>(), data);
    }

    public static void ShowHeroSkills(int cityId)
    {
        Debug.Log(" -- PanelManagerHelper.ShowHeroSkills");
        Instance.OpenPanel(typeof(HeroSkillsPanel), new PanelData { CityId = cityId });
    }

    public static void ShowHeroXpItems()
    {
        var data = new PanelData();
        // Uses the user's hero provider and the registered IItemActionValidator. The counselor
        // version below passes its own validator and requiredLevel.
        data.HumanProvider = UserHeroDataProvider.Instance;
        data.Set("customActionValidator", IoCSetup.Resolve<IItemActionValidator>());
        Instance.OpenPanel(IoCSetup.ResolveType<HeroXpItemsPanel>(), data);
    }

    public static void ShowHeroSpellPowerItems()
    {
        SoundManager.Instance.PlaySoundByName(SoundInGame.items, string.Empty, null);
        var data = new PanelData();
        data.HumanProvider = UserHeroDataProvider.Instance;
        data.Set("customActionValidator", IoCSetup.Resolve<IItemActionValidator>());
        Instance.OpenPanel(IoCSetup.ResolveType<HeroSpellPowerItemsPanel>(), data);
    }

    public static void ShowCounselorXpItems(CounselorData counselorData, IItemActionValidator itemActionValidator, int requiredLevel = 0)
    {
        var data = new PanelData();
        data.HumanProvider = CounselorDataProvider.Create(counselorData);
        data.Set("customActionValidator", itemActionValidator);
        data.Set("requiredLevel", requiredLevel);       
        Instance.OpenPanel(IoCSetup.ResolveType<HeroXpItemsPanel>(), data);
    }

    public static void ShowCounselorSpellPowerItems(CounselorData counselorData)
    {
        SoundManager.Instance.PlaySoundByName(SoundInGame.items, string.Empty, null);
        var data = new PanelData();
        data.HumanProvider = CounselorDataProvider.Create(counselorData);
        Instance.OpenPanel(IoCSetup.ResolveType<HeroSpellPowerItemsPanel>(), data);
    }

    public static void ShowHeroSetsAddPointsPanel(int setId)
    {
        var data = new PanelData();
        data.Set("setId", setId);
        Instance.OpenPanel(IoCSetup.ResolveType<HeroSetsAddPointsPanel>(), data);
    }

    public static void ShowHeroInventory(int cityId, ProtectionType protectionType, int slotId)
    {
        var data = new PanelData { CityId = cityId };
        data.Set("protectionType", protectionType);
        data.Set("slotId", slotId);
        // retunToHeroScreen is always true here.
        data.Set("retunToHeroScreen", true);
        data.HumanProvider = UserHeroDataProvider.Instance;
        Instance.OpenPanel(typeof(HeroInventoryPanel), data);
    }

    public static void ShowCounselorInventory(int cityId, ProtectionType protectionType, int slotId, CounselorData counselorData)
    {
        var data = new PanelData { CityId = cityId };
        data.Set("protectionType", protectionType);
        data.Set("slotId", slotId);
        data.Set("retunToHeroScreen", true);
        data.HumanProvider = CounselorDataProvider.Create(counselorData);
        Instance.OpenPanel(typeof(CounselorInventoryPanel), data);
    }

    public static void OpenHeroSkillResetDialog(bool isMonsterTree)
    {
        var data = new PanelData();
        data.Set("isMonster", isMonsterTree);
        Instance.OpenPanel(IoCSetup.ResolveType<HeroSkillsResetDialog>(), data);
    }

    public static void ShowTutorialDialog(string text, string buttonCaption, Action callback)
    {
        var data = new PanelData();
        data.Set("text", text);
        data.Set("btnCaption", buttonCaption);
        data.Set("action", callback);
        Instance.OpenPanel(typeof(TutorialDialog), data);
    }

    public static void ShowKingdomLocationDialog(KingdomData kdata)
    {
        var data = new PanelData();
        data.Set("KingdomData", kdata);
        Instance.OpenPanel(IoCSetup.ResolveType<KingdomInfoDialog>(), data);
        SoundManager.Instance.PlaySoundByName(SoundInGame.window_kingdom, string.Empty, null);
    }

    public static void OpenEmperorKingdomInfo()
    {
        // When the throne kingdom is unknown, the not-exists warning is shown instead.
        KingdomData kData = DataHelper.ThroneKingdom;
        if (kData == null)
        {
            ShowKingdomNotExistsWarning(DataHelper.ThroneKingdomId);
            return;
        }
        var data = new PanelData();
        data.Set("KingdomData", kData);
        Instance.OpenPanel(IoCSetup.ResolveType<EmperorKingdomInfoDialog>(), data);
    }

    public static void ShowKingdomNotExistsWarning(int kingdomId)
    {
        // Only the throne kingdom id has a warning; any other id does nothing.
        if (kingdomId == DataHelper.ThroneKingdomId)
        {
            OpenWarningDialog(Language.EmperorKingdom.JotunheimWillSoonBeRevealedYourGaze);
        }
    }

    public static void OpenThroneBattleWinners(int tabIndex = 0)
    {
        var data = new PanelData();
        data.Set("tabIndex", tabIndex);
        Instance.OpenPanel(IoCSetup.ResolveType<ThroneBattleWinnersPanel>(), data);
    }

    public static void EmperorDignityInfoDialog()
    {
        var data = new PanelData();
        data.Set("dignityId", DataHelper.EmperorDignityId);
        data.Set("competitionDataDetails", CoreBase.Game.CompetitionsManager.ActiveThroneCompetition);
        Instance.OpenPanel(IoCSetup.ResolveType<DignityInfoDialogs.EmperorDignityInfoDialog>(), data);
    }

    public static void KingdomDignityInfoDialog(int dignityId)
    {
        var data = new PanelData();
        data.Set("dignityId", dignityId);
        Instance.OpenPanel(IoCSetup.ResolveType<DignityInfoDialogs.KingdomDignityInfoDialog>(), data);
    }

    public static void ThroneKingdomRelocationRequiredDialog(string message)
    {
        // Yes navigates to the throne kingdom point without backing the alert; no backs it.
        OpenAlertDialog(Language.Message.Attention,
            message,
            () =>
            {
                CoreBase.Game.KingdomManager.NavigateToLocation(DataHelper.ThroneKingdomPoint);
            },
            Language.Common.Move,
            Back,
            Language.Common.Cancel,
            true);
    }

    public static void ThroneMailHeroSkinInfoDialog(int skinId)
    {
        var data = new PanelData();
        data.Set("heroSkinId", skinId);
        Instance.OpenPanel(IoCSetup.ResolveType<ThroneMail.ThroneMailHeroSkinInfoDialog>(), data);
    }

    public static void ThroneMailEmperorArmorInfoDialog()
    {
        var data = new PanelData();
        Instance.OpenPanel(IoCSetup.ResolveType<ThroneMail.ThroneMailEmperorArmorInfoDialog>(), data);
    }

    public static void ThroneMailPresentsInfoDialog(int count)
    {
        var data = new PanelData();
        data.Set("count", count);
        Instance.OpenPanel(IoCSetup.ResolveType<ThroneMail.ThroneMailPresentsInfoDialog>(), data);
    }

    public static void LetGetAcquainted()
    {
        Instance.OpenPanel(IoCSetup.ResolveType<LetGetAcquaintedDialog>());
        SoundManager.Instance.PlaySoundByName(SoundInGame.familiarity_player, string.Empty, null);
    }

    public static void OpenChangeLeaderPanel(bool leaveAlliance = false)
    {
        var data = new PanelData();
        data.Set("leaveAlliance", leaveAlliance);
        Instance.OpenPanel(IoCSetup.ResolveType<AllianceGiveLeadershipPanel>(), data);
    }

    public static void OpenAllianceRulesPanel(AllianceRulesPanel.Mode mode = AllianceRulesPanel.Mode.None)
    {
        var data = new PanelData();
        data.Set("mode", mode);
        Instance.OpenPanel(IoCSetup.ResolveType<AllianceRulesPanel>(), data);
    }

    public static void OpenAllianceChangeRulePanel(AllianceRuleData rule)
    {
        var data = new PanelData();
        data.Set("rule", rule);
        Instance.OpenPanel(IoCSetup.ResolveType<AllianceChangeRulePanel>(), data);
    }

    public static void OpenAllianceAddRulePanel(int position)
    {
        var data = new PanelData();
        data.Set("position", position);
        // Adding and changing a rule share one panel type: changing passes the rule, adding passes
        // only a position.
        Instance.OpenPanel(IoCSetup.ResolveType<AllianceChangeRulePanel>(), data);
    }

    public static void ShowRatings(int tabIndex = 0)
    {
        var data = new PanelData();
        data.Set("tabIndex", tabIndex);
        SoundManager.Instance.PlaySoundByName(SoundInGame.click_base, string.Empty, null);
        Instance.OpenPanel(typeof(RatingsPanel), data);
    }
    public static void ShowRatingTypeDialog(RatingType active, Action<RatingType> selectAction, bool clans = false)
    {
        var data = new PanelData();
        data.Set("active", active);
        data.Set("clans", clans);
        // The Action<RatingType> is stored under the action key, and clans passes through.
        data.Set("action", selectAction);
        Instance.OpenPanel(IoCSetup.ResolveType<Gui.Ratings.RatingTypeDialog>(), data);
    }

    public static void ShowRatingPeriodDialog(RatingPeriodType active, Action<RatingPeriodType> selectAction)
    {
        var data = new PanelData();
        data.Set("active", active);
        data.Set("action", selectAction);
        Instance.OpenPanel(IoCSetup.ResolveType<Gui.Ratings.RatingPeriodDialog>(), data);
    }

    public static void OpenCantConnectToGooglePlayServeices()
    {
        Instance.OpenPanel(typeof(GoogleSignInProblem));
    }

    public static void OpenAchievementUnlockedButNotSigned(string achievement, int steps)
    {
        var data = new PanelData();
        data.Set("achievement", achievement);
        data.Set("steps", steps);
        Instance.OpenPanel(typeof (AchievementUnlockedButNotSigned), data);
    }

    public static void OpenSocialPanel()
    {
        Instance.OpenPanel(IoCSetup.ResolveType<Social.SocialPanel>());
    }

    public static void OpenSaveSocialPanel()
    {
        Instance.OpenPanel(IoCSetup.ResolveType<Social.LinkPanel>());
    }

    public static void OpenRestoreSocialPanel()
    {
        Instance.OpenPanel(IoCSetup.ResolveType<Social.RestorePanel>());
    }

    public static void OpenSocialErrorDialog()
    {
        Instance.OpenPanel(typeof(Social.ErrorDialog));
    }

    public static void OpenPromocodePanel()
    {
        Instance.OpenPanel(typeof(PromocodePanel));
    }

    public static void CitySkinBoostInfoDialog(DictionaryInfo.CityBoostSkin skin)
    {
        var data = new PanelData();
        data.Set("cityBoostSkin", skin);
        data.Set("bonusesHeader", true);
        Instance.OpenPanel(IoCSetup.ResolveType<ActiveCitySkinBoostDialog>(), data);
    }

    public static void ShowEnemyPlayerPanel(UserStatistic player, EnemyPlayerPanel.EnemyPlayerPanelTab tab = EnemyPlayerPanel.EnemyPlayerPanelTab.Info)
    {
        var data = new PanelData();
        data.Set("user", player);
        // The tab defaults to Info.
        data.Set("activeTab", tab);
        Instance.OpenPanel(IoCSetup.ResolveType<EnemyPlayerPanel>(), data);
    }

    public static void OpenCounselorInfoPanel(int counselorId, CounselorData counselorData = null, int tabIndex = 0)
    {
        var data = new PanelData();
        data.Set("counselorId", counselorId);
        data.Set("counselorData", counselorData);
        data.Set("tabIndex", tabIndex);
        Instance.OpenPanel(IoCSetup.ResolveType<CounselorInfoPanel>(), data);
    }

    public static void OpenCounselorObtainInfoDialog(int counselorId)
    {
        var data = new PanelData();
        data.Set("counselorId", counselorId);
        Instance.OpenPanel(IoCSetup.ResolveType<CounselorHowToObtainDialog>(), data);
    }

    public static void OpenCounselorUpgradeInfoDialog(CounselorData counselorData)
    {
        var data = new PanelData();
        data.Set("counselorData", counselorData);
        Instance.OpenPanel(IoCSetup.ResolveType<CounselorHowToUpgradeDialog>(), data);
    }

    public static void OpenCounselorSkillResetDialog(CounselorData counselorData)
    {
        var data = new PanelData();
        data.Set("counselorData", counselorData);
        Instance.OpenPanel(IoCSetup.ResolveType<CounselorSkillsResetDialog>(), data);
    }

    public static void OpenCannotActivateCounselorDialog()
    {
        // Close button plus the corner X; yes backs the alert.
        OpenAlertDialog(Language.Message.Attention, Language.Advisor.ActionImpossibleAdvisorMarch,
            Back, Language.Common.Close, null, null, true);
    }

    public static void OpenCounselorMaxLevelReachedDialog(CounselorData counselorData)
    {
        // Routes by counselor progress. At both the dictionary's maximum quality and that
        // quality's maximum level, the add-exp alert opens; otherwise
        // OpenCounselorMaxQualityReachedDialog runs. A null counselor does nothing.
        if (counselorData == null)
        {
            return;
        }
        var dictionaryInfo = CoreBase.Game.Dictionary.Counselors[counselorData.Id];
        var isMaxQuality = counselorData.Quality == dictionaryInfo.MaxQuality;
        var isMaxLevel = dictionaryInfo.QualityUpgrades[counselorData.Quality].MaxLevel == counselorData.Level;
        if (isMaxQuality && isMaxLevel)
        {
            var data = new PanelData();
            data.Set("counselorData", counselorData);
            Instance.OpenPanel(IoCSetup.ResolveType<CounselorAddExpAlertDialog>(), data);
        }
        else
        {
            OpenCounselorMaxQualityReachedDialog(counselorData);
        }
    }

    public static void OpenCounselorMaxQualityReachedDialog(CounselorData counselorData)
    {
        var data = new PanelData();
        data.Set("counselorData", counselorData);
        Instance.OpenPanel(IoCSetup.ResolveType<CounselorMaxLevelReachedDialog>(), data);
    }

    public static void ShowUnitImproveSpeedup(string queueKey)
    {
        var data = new PanelData
        {
            CityId = CoreBase.Game.User.CurrentCityId,
            QueueKey = queueKey
        };
        SoundManager.Instance.PlaySoundByName(SoundInGame.items, string.Empty, null);
        Instance.OpenPanel(typeof(UnitImproveSpeedupPanel), data);
    }

    public static void ShowCancelUnitImprove(string queueKey)
    {
        PanelData panelData = new PanelData();
        panelData.Set("text", Language.Message.YouSureWantCancelUpTroopsResourcesNotReturned);
        panelData.Set("yesText", Language.Common.Yes);
        panelData.Set("noText", Language.Common.Noo);
        // Sends the cancel request, then backs twice to close the alert and the panel below it.
        panelData.Set("yesAction", new Action(() =>
                {
                    CoreBase.Server.UnitsImprove.Cancel(queueKey);
                    Back();
            Back();
                }));
        panelData.Set("noAction", new Action(Back));
        Instance.OpenPanel(IoCSetup.ResolveType<AlertDialog>(), panelData);
    }

    public static void OpenUnitsImprove(int cityId, int unitImproveId, int requiredLevel = -1,
        bool force = false, bool closePanelAfterComplete = false, int tabIndex = 1)
    {
        // Opens the UnitsImprover building panel with the improvement id. A missing building is
        // only logged.
        var gym = DataHelper.GetBuildingByType(DictionaryInfo.BuildingType.UnitsImprover, cityId);
        if (gym == null)
        {
            CoreBase.LogError("Failed to find gym");
            return;
        }
        var data = new PanelData();
        data.CityId = cityId;
        data.Set("buildingData", gym);
        data.Set("requiredLevel", requiredLevel);
        data.Set("tabIndex", tabIndex);
        data.Set("force", force);
        data.Set("closePanelAfterComplete", closePanelAfterComplete);
        data.Set("unitImproveId", unitImproveId);
        Instance.OpenPanel(typeof(BuildingPanel), data);
    }

    public static void OpenAcePanel(DictionaryInfo.Ace ace, int cityId = 0)
    {
        var data = new PanelData();
        data.Set("ace", ace);
        // cityId defaults to 0.
        data.CityId = cityId;
        Instance.OpenPanel(typeof(AcePanel), data);
    }

    public static void ShowAceUpgradeSpeedup(string queueKey)
    {
        var data = new PanelData
        {
            CityId = CoreBase.Game.User.CurrentCityId,
            QueueKey = queueKey
        };
        SoundManager.Instance.PlaySoundByName(SoundInGame.items, string.Empty, null);
        Instance.OpenPanel(typeof(AceUpgradeSpeedupPanel), data);
    }

    public static void ShowHasAlreadyActiveAceDialog(int cityId, int aceId, int activeAceId, EmptyHandler yesClick)
    {
        var data = new PanelData
        {
            CityId = cityId
        };
        data.Set("aceId", aceId);
        data.Set("activeAceId", activeAceId);
        // yesClicked receives the handler; aceId and activeAceId pass through.
        data.Set("yesClicked", yesClick);
        Instance.OpenPanel(IoCSetup.ResolveType<HasAlreadyActiveAceDialog>(), data);
    }

    public static void ShowAceSpecialItemHowGetDialog(int itemId)
    {
        var data = new PanelData();
        data.Set("itemId", itemId);
        Instance.OpenPanel(IoCSetup.ResolveType<AceSpecialItemHowGetDialog>(), data);
    }

    public static MailReportResult ShowMailReport(Scroll scroll, ReportMailData mail)
    {
        // Rebuilds a report scroll for one mail. The short-info block goes before or after the
        // image, as IsImageOnPageTop says. Alliance mails route first by defence summary, then by
        // spying battle type, then by alliance message type. Other mails route by mail type and,
        // for battles, by battle type. Returns a MailReportResult only when the report has a
        // details section, otherwise null.
        scroll.CleanChilds();
        mailReportHelper.AddTopControl(scroll);
        if (!mailReportHelper.IsImageOnPageTop)
        {
            scroll.AddChild<ReportMailShortInfo>(IoCSetup.Resolve<ReportMailShortInfo>());
        }
        if (mail.IsAlliance)
        {
            switch (mail.AllianceType)
            {
                case MessageType.AllianceDefenceSummary:
                    AddDefenceSummaryBlocks(scroll, mail);
                    // A defence summary replaces the image and every other block for alliance
                    // mails.
                    return null;
            }
            mailReportHelper.AddReportMailImage(scroll);
            if (mailReportHelper.IsImageOnPageTop)
            {
                scroll.AddChild<ReportMailShortInfo>(IoCSetup.Resolve<ReportMailShortInfo>());
            }
            switch (mail.Battle.Type)
            {
                case BattleMailType.AttackerSpying:
                    return AddSpyAttackBlocks(scroll, mail);
                case BattleMailType.DefenderSpying:
                    return AddSpyDefenceBlocks(scroll, mail);
            }
            switch (mail.AllianceType)
            {
                case MessageType.AllianceWarResult:
                case MessageType.AllianceAttackerWarResult:
                    return AddBattleAttackBlocks(scroll, mail);
                case MessageType.AllianceDefenceWarResult:
                case MessageType.AllianceDefencerWarResult:
                    return AddDefenceBlocks(scroll, mail);
                default:
                    // An unhandled alliance type logs and falls through to null, after the image
                    // and short info were added.
                    CoreBase.LogError("Can't Add Blocks({0})", mail.AllianceType);
                    break;
            }
        }
        else
        {
            // Fail notices and defence summaries get no image; other mail types, CantMonster
            // included, get one.
            if (mail.Type != MailType.CantAttack && mail.Type != MailType.CantSpy && mail.Type != MailType.CantReinforce && mail.Type != MailType.CantAssault
                && mail.Type != MailType.DefenceSummary)
            {
                mailReportHelper.AddReportMailImage(scroll);
            }
            if (mailReportHelper.IsImageOnPageTop)
            {
                scroll.AddChild<ReportMailShortInfo>(IoCSetup.Resolve<ReportMailShortInfo>());
            }
            switch (mail.Type)
            {
                case MailType.Battle:
                {
                    var battleMailData = mail.Battle;
                    switch (battleMailData.Type)
                    {
                        case BattleMailType.AttackerBattleResults:
                            return AddBattleAttackBlocks(scroll, mail);
                        case BattleMailType.DefenderBattleResults:
                            return AddDefenceBlocks(scroll, mail);
                        case BattleMailType.AttackerSpying:
                            return AddSpyAttackBlocks(scroll, mail);
                        case BattleMailType.DefenderSpying:
                            return AddSpyDefenceBlocks(scroll, mail);
                        case BattleMailType.AttackerLoot:
                            return AddLootBlocks(scroll, mail);
                        case BattleMailType.AttackerAssault:
                            return AddAssaultBlocks(scroll, mail);
                        case BattleMailType.DefenderAssault:
                            return AddAssaultDefenceBlocks(scroll, mail);
                    }
                    // Battle mails with any other battle type get only the image and the short
                    // info.
                    break;
                }
                case MailType.DefenceSummary:
                    return AddDefenceSummaryBlocks(scroll, mail);
                case MailType.Loot:
                    return AddLootBlocks(scroll, mail);
                case MailType.CantAttack:
                case MailType.CantAssault:
                case MailType.CantMonster:
                case MailType.CantSpy:
                case MailType.CantReinforce:
                    AddFailBlock(scroll, mail);
                    break;
                case MailType.AttackReinforcement:
                    return AddReinforceBlocks(scroll, mail);
                case MailType.HeroMissionMonster:
                    return AddHeroMonsterAttackBlocks(scroll, mail);
                case MailType.Present:
                case MailType.HarvesterDead:
                case MailType.TempleGiant:
                case MailType.TempleTitan:
                    return AddResourcesBlocks(scroll, mail);
                case MailType.MonsterArrival:
                    AddFailBlock(scroll, mail);
                    break;
                case MailType.CityShieldScanned:
                    AddCityShieldScanBlock(scroll, mail);
                    break;
                case MailType.AdvisorMissionReport:
                    return AddHeroMonsterAttackBlocks(scroll, mail);
            }
        }
        return null;
    }

    private static void AddUserUnitsBattleBlock(DynamicControl parent, bool isAttackerMine, bool isVictory)
    {
        var userUnits = IoCSetup.Resolve<ReportMailUserUnitsBattle>(new object[] {isAttackerMine});
        userUnits.Victory = isVictory;
        parent.AddChild<ReportMailUserUnitsBattle>(userUnits);
    }

    private static MailReportResult AddBattleAttackBlocks(Scroll scroll, ReportMailData mail)
    {
        // Attacker view of a battle. Blocks go top to bottom: resource gain on victory with
        // resources, border, the two players (the user's side first), alliance info, both unit
        // columns, souls gain. Details are added only on victory and, for wonder-type defenders,
        // only if the current user was the main attacker or one of the Attackers.
        BattleMailData battleData = mail.Battle;
        var isAttackerMine = mail.IsAttackerMine;
        var isAttackerVictory = battleData.ResultType == BattleResultType.Victory;

        if (battleData.ResultType == BattleResultType.Victory
            && battleData.Resources != null)
        {
            scroll.AddChild<ReportMailResourceGain>(IoCSetup.Resolve<ReportMailResourceGain>());
        }
        mailReportHelper.AddTopPanelBorder(scroll);

        var players = scroll.AddChild<MailReportHorizontalLayout>(IoCSetup.Resolve<MailReportHorizontalLayout>());
        players.AddChild<ReportMailUser>(IoCSetup.Resolve<ReportMailUser>(new object[] {isAttackerMine}));
        // A wonder-type defender is shown as an alliance rather than as a user.
        players.AddChild<ReportMailUser>(mailReportHelper.IsWonderTypeMail(mail.Battle.Defender.User.Location.Type)
            ? IoCSetup.Resolve<ReportMailAlliance>(new object[] { !isAttackerMine })
            : IoCSetup.Resolve<ReportMailUser>(new object[] { !isAttackerMine }));

        mailReportHelper.AddCommonBlockSpacing(scroll);

        var allianceInfoBlock = scroll.AddChild<MailReportHorizontalLayout>(IoCSetup.Resolve<MailReportHorizontalLayout>());
        allianceInfoBlock.AddChild<UserAllianceInfoBlock>(new UserAllianceInfoBlock(isAttackerMine));
        mailReportHelper.AddAllianceInfoBlock(!isAttackerMine, allianceInfoBlock, mail.Battle.Defender.User.Location.Type);

        mailReportHelper.AddCommonBlockSpacing(scroll);

        var userUnits = scroll.AddChild<MailReportHorizontalLayout>(IoCSetup.Resolve<MailReportHorizontalLayout>());
        AddUserUnitsBattleBlock(userUnits, isAttackerMine, isAttackerVictory);

        // A wonder, or a throne that was won, held by a defender without an alliance (id 0) gets
        // an empty block instead of the defender's units.
        if ((mail.User.Location.Type == LocationType.Wonder ||
            (mail.User.Location.Type == LocationType.Throne && isAttackerVictory)) &&
            mail.Battle.Defender.User.Alliance.Id == 0)
        {
            userUnits.AddChild(mailReportHelper.CreateEmptyBlock(!isAttackerMine));
        }
        else
        {
            AddUserUnitsBattleBlock(userUnits, !isAttackerMine, !isAttackerVictory);
        }

        mailReportHelper.AddCommonBlockSpacing(scroll);

        scroll.AddChild<ReportMailSoulsGain>();

        if (battleData.ResultType != BattleResultType.Victory)
        {
            return null;
        }
        if (mailReportHelper.IsWonderTypeMail(mail.Battle.Defender.User.Location.Type))
        {
            // mePresent starts from the main attacker and is set if the user is found in
            // Attackers.
            bool mePresent = battleData.Attacker.User.Id == CoreBase.Game.User.Id;
            for (int i = 0; i < battleData.Attackers.Count; i++)
            {
                var attackerUser = battleData.Attackers[i].User;
                if (attackerUser.Id == CoreBase.Game.User.Id)
                {
                    mePresent = true;
                    break;
                }
            }
            if (!mePresent)
            {
                return null;
            }
        }

        mailReportHelper.AddCommonBlockSpacing(scroll);
        return new MailReportResult(mail, scroll, scroll.AddChild<ReportMailDetails>(IoCSetup.Resolve<ReportMailDetails>()));
    }

    private static MailReportResult AddDefenceBlocks(Scroll scroll, ReportMailData mail)
    {
        // Defender view of a battle. The resource gain appears only for a DefenderBattleResults
        // defeat with resources, and the user columns are in the opposite order to
        // AddBattleAttackBlocks. Details need Victory and, for wonder-type defenders, the user as
        // the defender or one of the Reinforces.
        BattleMailData battleData = mail.Battle;
        var isAttackerVictory = battleData.ResultType == BattleResultType.Victory;

        if (battleData.Type == BattleMailType.DefenderBattleResults
            && battleData.ResultType == BattleResultType.Defeat
            && battleData.Resources != null)
        {
            scroll.AddChild<ReportMailResourceGain>(IoCSetup.Resolve<ReportMailResourceGain>());
        }
        mailReportHelper.AddTopPanelBorder(scroll);

        var players = scroll.AddChild<MailReportHorizontalLayout>(IoCSetup.Resolve<MailReportHorizontalLayout>());
        players.AddChild<ReportMailUser>(mailReportHelper.IsWonderTypeMail(mail.Battle.Defender.User.Location.Type)
            ? IoCSetup.Resolve<ReportMailAlliance>(new object[] { false })
            : IoCSetup.Resolve<ReportMailUser>(new object[] { false }));

        players.AddChild<ReportMailUser>(IoCSetup.Resolve<ReportMailUser>(new object[] { true }));

        mailReportHelper.AddCommonBlockSpacing(scroll);

        var allianceInfoBlock = scroll.AddChild<MailReportHorizontalLayout>(IoCSetup.Resolve<MailReportHorizontalLayout>());
        mailReportHelper.AddAllianceInfoBlock(false, allianceInfoBlock, mail.Battle.Defender.User.Location.Type);

        mailReportHelper.AddEnemyAllianceInfoBlockInThroneDefence(allianceInfoBlock, mail.User.Location.Type, isAttackerVictory);

        mailReportHelper.AddCommonBlockSpacing(scroll);
        
        var userUnits = scroll.AddChild<MailReportHorizontalLayout>(IoCSetup.Resolve<MailReportHorizontalLayout>());
        AddUserUnitsBattleBlock(userUnits, false, isAttackerVictory);
        AddUserUnitsBattleBlock(userUnits, true, !isAttackerVictory);

        mailReportHelper.AddCommonBlockSpacing(scroll);

        scroll.AddChild<ReportMailSoulsGain>();

        if (battleData.ResultType != BattleResultType.Victory)
        {
            return null;
        }
        if (mailReportHelper.IsWonderTypeMail(mail.Battle.Defender.User.Location.Type))
        {
            bool mePresent = battleData.Defender.User.Id == CoreBase.Game.User.Id;
            for (int i = 0; i < battleData.Reinforces.Count; i++)
            {
                var reinforceUser = battleData.Reinforces[i].User;
                if (reinforceUser.Id == CoreBase.Game.User.Id)
                {
                    mePresent = true;
                    break;
                }
            }
            if (!mePresent)
            {
                return null;
            }
        }

        mailReportHelper.AddCommonBlockSpacing(scroll);
        return new MailReportResult(mail, scroll, scroll.AddChild<ReportMailDetails>(IoCSetup.Resolve<ReportMailDetails>()));
    }

    private static MailReportResult AddDefenceSummaryBlocks(Scroll scroll, ReportMailData mail)
    {
        // Summary of defences. It adds the reason and info blocks, the power header and values,
        // then defender losses (all shown) and attacker losses (all shown only when the defence
        // held). Presents and the battles list appear only when non-empty. It returns null on
        // every path.
        var baseData = mail.DefenceSummary;
        // Every reason except Loss counts as a victory for the defender.
        var isVictory = baseData.Reason != DefenceSummaryMailReason.Loss;

        mailReportHelper.AddTopPanelBorder(scroll);

        scroll.AddChild(new DefenceSummaryMailReasonBlock());

        scroll.AddChild(new DefenceSummaryMailInfoBlock());

        scroll.AddChild(new DynamicControl("Mail/Report/Block/DefenceSummary/DefenceSummaryMailPowerHeaderBlock"));
        var powerLayout = scroll.AddChild(IoCSetup.Resolve<MailReportHorizontalLayout>());
        powerLayout.AddChild(new DefenceSummaryMailPowerValueBlock(false));
        powerLayout.AddChild(new DefenceSummaryMailPowerValueBlock(true));

        var userUnits = scroll.AddChild(IoCSetup.Resolve<MailReportHorizontalLayout>());
        userUnits.AddChild(new DefenceSummaryMailUnitsBlock(new DefenceSummaryMailUnitsBlock.UnitsData
        {
            Title = Language.EmperorKingdom.Report_LossDefenders,
            Units = baseData.DefendersUnits,
            Won = isVictory,
            IsMyUnit = true,
            AllVisible = true
        }, 3));
        userUnits.AddChild(new DefenceSummaryMailUnitsBlock(new DefenceSummaryMailUnitsBlock.UnitsData
        {
            Title = Language.EmperorKingdom.Report_LossAttackers,
            Units = baseData.AttackersUnits,
            Won = !isVictory,
            IsMyUnit = false,
            AllVisible = isVictory
        }, 3));

        mailReportHelper.AddCommonBlockSpacing(scroll);

        if (baseData.Presents.Count > 0)
        {
            scroll.AddChild(new DefenceSummaryMailSoulsGain(baseData.Presents));
            mailReportHelper.AddCommonBlockSpacing(scroll);
        }

        if (baseData.SignificantBattles.Count == 0)
        {
            return null;
        }

        mailReportHelper.AddSpacingBeforeDetails(scroll);
        scroll.AddChild(new DefenceSummaryMailBattlesBlock());

        return null; // no details
    }

    private static MailReportResult AddAssaultBlocks(Scroll scroll, ReportMailData mail)
    {
        // Attacker view of an assault. The user's own entry is located in Attackers when the
        // attacker is theirs, otherwise in Reinforces, and FindIndex gives -1 if the user is
        // absent. Details are added only on victory, with no wonder presence check.
        BattleMailData battleData = mail.Battle;
        var isAttackerMine = mail.IsAttackerMine;
        var isAttackerVictory = battleData.ResultType == BattleResultType.Victory;

        if (battleData.ResultType == BattleResultType.Victory
            && battleData.Resources != null)
        {
            scroll.AddChild<ReportMailResourceGain>(IoCSetup.Resolve<ReportMailResourceGain>());
        }
        mailReportHelper.AddTopPanelBorder(scroll);

        var players = scroll.AddChild<MailReportHorizontalLayout>(IoCSetup.Resolve<MailReportHorizontalLayout>());
        var targetList = isAttackerMine ? mail.Battle.Attackers : mail.Battle.Reinforces;
        var targetIndex = targetList.FindIndex((party) => party.User.Id == CoreBase.Game.User.Id);
        players.AddChild<ReportMailUser>(IoCSetup.Resolve<ReportMailUser>(new object[] { isAttackerMine, "User", targetIndex }));
        players.AddChild<ReportMailUser>(mailReportHelper.IsWonderTypeMail(mail.Battle.Defender.User.Location.Type)
            ? IoCSetup.Resolve<ReportMailAlliance>(new object[] { !isAttackerMine })
            : IoCSetup.Resolve<ReportMailUser>(new object[] { !isAttackerMine }));

        mailReportHelper.AddCommonBlockSpacing(scroll);

        var allianceInfoBlock = scroll.AddChild<MailReportHorizontalLayout>(IoCSetup.Resolve<MailReportHorizontalLayout>());
        allianceInfoBlock.AddChild<UserAllianceInfoBlock>(new UserAllianceInfoBlock(isAttackerMine));
        mailReportHelper.AddAllianceInfoBlock(!isAttackerMine, allianceInfoBlock, mail.Battle.Defender.User.Location.Type);

        mailReportHelper.AddCommonBlockSpacing(scroll);

        var userUnits = scroll.AddChild<MailReportHorizontalLayout>(IoCSetup.Resolve<MailReportHorizontalLayout>());
        AddUserUnitsBattleBlock(userUnits, isAttackerMine, isAttackerVictory);
        AddUserUnitsBattleBlock(userUnits, !isAttackerMine, !isAttackerVictory);

        mailReportHelper.AddCommonBlockSpacing(scroll);

        scroll.AddChild<ReportMailSoulsGain>();

        if (battleData.ResultType != BattleResultType.Victory)
        {
            return null;
        }
        mailReportHelper.AddSpacingBeforeDetails(scroll);

        return new MailReportResult(mail, scroll, scroll.AddChild<ReportMailDetails>(IoCSetup.Resolve<ReportMailDetails>()));
    }

    private static MailReportResult AddAssaultDefenceBlocks(Scroll scroll, ReportMailData mail)
    {
        // Defender view of an assault, built like AddDefenceBlocks, with the resource gain tied to
        // the DefenderAssault type.
        BattleMailData battleData = mail.Battle;
        var isAttackerVictory = battleData.ResultType == BattleResultType.Victory;

        if (battleData.Type == BattleMailType.DefenderAssault
            && battleData.ResultType == BattleResultType.Defeat
            && battleData.Resources != null)
        {
            scroll.AddChild<ReportMailResourceGain>(IoCSetup.Resolve<ReportMailResourceGain>());
        }
        mailReportHelper.AddTopPanelBorder(scroll);

        var players = scroll.AddChild<MailReportHorizontalLayout>(IoCSetup.Resolve<MailReportHorizontalLayout>());
        players.AddChild<ReportMailUser>(mailReportHelper.IsWonderTypeMail(mail.Battle.Defender.User.Location.Type)
            ? IoCSetup.Resolve<ReportMailAlliance>(new object[] { false })
            : IoCSetup.Resolve<ReportMailUser>(new object[] { false }));

        players.AddChild<ReportMailUser>(IoCSetup.Resolve<ReportMailUser>(new object[] { true }));

        mailReportHelper.AddCommonBlockSpacing(scroll);

        var allianceInfoBlock = scroll.AddChild<MailReportHorizontalLayout>(IoCSetup.Resolve<MailReportHorizontalLayout>());
        mailReportHelper.AddAllianceInfoBlock(false, allianceInfoBlock, mail.Battle.Defender.User.Location.Type);

        mailReportHelper.AddEnemyAllianceInfoBlockInThroneDefence(allianceInfoBlock, mail.User.Location.Type, isAttackerVictory);

        mailReportHelper.AddCommonBlockSpacing(scroll);

        var userUnits = scroll.AddChild<MailReportHorizontalLayout>(IoCSetup.Resolve<MailReportHorizontalLayout>());
        AddUserUnitsBattleBlock(userUnits, false, isAttackerVictory);
        AddUserUnitsBattleBlock(userUnits, true, !isAttackerVictory);

        mailReportHelper.AddCommonBlockSpacing(scroll);

        scroll.AddChild<ReportMailSoulsGain>();

        if (battleData.ResultType != BattleResultType.Victory)
        {
            return null;
        }
        if (mailReportHelper.IsWonderTypeMail(mail.Battle.Defender.User.Location.Type))
        {
            bool mePresent = battleData.Defender.User.Id == CoreBase.Game.User.Id;
            for (int i = 0; i < battleData.Reinforces.Count; i++)
            {
                var reinforceUser = battleData.Reinforces[i].User;
                if (reinforceUser.Id == CoreBase.Game.User.Id)
                {
                    mePresent = true;
                    break;
                }
            }
            if (!mePresent)
            {
                return null;
            }
        }

        mailReportHelper.AddCommonBlockSpacing(scroll);
        return new MailReportResult(mail, scroll, scroll.AddChild<ReportMailDetails>(IoCSetup.Resolve<ReportMailDetails>()));
    }

    private static MailReportResult AddSpyAttackBlocks(Scroll scroll, ReportMailData mail)
    {
        // Attacker view of a spy mission. On victory it adds the resource gain with spacing when
        // resources exist, the border, humans info except for wonder-type locations, and units
        // info; otherwise only the border. Then come the usual player, alliance and unit rows,
        // with details only on victory.
        BattleMailData battleData = mail.Battle;
        var isAttackerVictory = battleData.ResultType == BattleResultType.Victory;
        if (battleData.ResultType == BattleResultType.Victory)
        {
            if (battleData.Resources != null)
            {
                scroll.AddChild<ReportMailResourceGain>(IoCSetup.Resolve<ReportMailResourceGain>());
                mailReportHelper.AddCommonBlockSpacing(scroll);
            }
            mailReportHelper.AddTopPanelBorder(scroll);
            if (!mailReportHelper.IsWonderTypeMail(mail.User.Location.Type))
            {
                scroll.AddChild<ReportMailSpyHumansInfoBlock>(IoCSetup.Resolve<ReportMailSpyHumansInfoBlock>());
                mailReportHelper.AddCommonBlockSpacing(scroll);
            }
            scroll.AddChild<ReportMailSpyUnitsInfoBlock>(IoCSetup.Resolve<ReportMailSpyUnitsInfoBlock>(new object[] {true, 5}));
            mailReportHelper.AddCommonBlockSpacing(scroll);
        }
        else
        {
            mailReportHelper.AddTopPanelBorder(scroll);
        }

        var players = scroll.AddChild<MailReportHorizontalLayout>(IoCSetup.Resolve<MailReportHorizontalLayout>());
        players.AddChild<ReportMailUser>(IoCSetup.Resolve<ReportMailUser>(new object[] {true}));
        players.AddChild<ReportMailUser>(mailReportHelper.IsWonderTypeMail(mail.Battle.Defender.User.Location.Type)
            ? IoCSetup.Resolve<ReportMailAlliance>(new object[] {false})
            : IoCSetup.Resolve<ReportMailUser>(new object[] {false}));

        mailReportHelper.AddCommonBlockSpacing(scroll);

        var allianceInfoBlock = scroll.AddChild<MailReportHorizontalLayout>(IoCSetup.Resolve<MailReportHorizontalLayout>());
        allianceInfoBlock.AddChild<UserAllianceInfoBlock>(new UserAllianceInfoBlock(true));
        mailReportHelper.AddAllianceInfoBlock(false, allianceInfoBlock, mail.Battle.Defender.User.Location.Type);

        mailReportHelper.AddCommonBlockSpacing(scroll);

        var userUnits = scroll.AddChild<MailReportHorizontalLayout>(IoCSetup.Resolve<MailReportHorizontalLayout>());
        AddUserUnitsBattleBlock(userUnits, true, isAttackerVictory);
        AddUserUnitsBattleBlock(userUnits, false, !isAttackerVictory);

        mailReportHelper.AddCommonBlockSpacing(scroll);

        scroll.AddChild<ReportMailSoulsGain>();

        if (battleData.ResultType != BattleResultType.Victory)
        {
            return null;
        }
        mailReportHelper.AddCommonBlockSpacing(scroll);
        return new MailReportResult(mail, scroll, scroll.AddChild<ReportMailDetails>(IoCSetup.Resolve<ReportMailDetails>()));
    }

    private static MailReportResult AddSpyDefenceBlocks(Scroll scroll, ReportMailData mail)
    {
        // Defender view of spying, laid out like AddDefenceBlocks. The resource gain needs the
        // DefenderBattleResults type and a defeat with resources.
        BattleMailData battleData = mail.Battle;
        var isAttackerVictory = battleData.ResultType == BattleResultType.Victory;
        if (battleData.Type == BattleMailType.DefenderBattleResults
            && battleData.ResultType == BattleResultType.Defeat
            && battleData.Resources != null)
        {
            scroll.AddChild<ReportMailResourceGain>(IoCSetup.Resolve<ReportMailResourceGain>());
        }
        mailReportHelper.AddTopPanelBorder(scroll);

        var players = scroll.AddChild<MailReportHorizontalLayout>(IoCSetup.Resolve<MailReportHorizontalLayout>());
        if (mailReportHelper.IsWonderTypeMail(mail.Battle.Defender.User.Location.Type))
        {
            players.AddChild<ReportMailAlliance>(IoCSetup.Resolve<ReportMailAlliance>(new object[] {false}));
        }
        else
        {
            players.AddChild<ReportMailUser>(IoCSetup.Resolve<ReportMailUser>(new object[] {false}));
        }
        players.AddChild<ReportMailUser>(IoCSetup.Resolve<ReportMailUser>(new object[] {true}));

        mailReportHelper.AddCommonBlockSpacing(scroll);

        var allianceInfoBlock = scroll.AddChild<MailReportHorizontalLayout>(IoCSetup.Resolve<MailReportHorizontalLayout>());
        mailReportHelper.AddAllianceInfoBlock(false, allianceInfoBlock, mail.Battle.Defender.User.Location.Type);

        mailReportHelper.AddEnemyAllianceInfoBlockInThroneDefence(allianceInfoBlock, mail.User.Location.Type, isAttackerVictory);

        mailReportHelper.AddCommonBlockSpacing(scroll);

        var userUnits = scroll.AddChild<MailReportHorizontalLayout>(IoCSetup.Resolve<MailReportHorizontalLayout>());
        AddUserUnitsBattleBlock(userUnits, false, isAttackerVictory);
        AddUserUnitsBattleBlock(userUnits, true, !isAttackerVictory);

        mailReportHelper.AddCommonBlockSpacing(scroll);

        scroll.AddChild<ReportMailSoulsGain>();

        if (battleData.ResultType != BattleResultType.Victory)
        {
            return null;
        }
        if (mailReportHelper.IsWonderTypeMail(mail.Battle.Defender.User.Location.Type))
        {
            bool mePresent = battleData.Defender.User.Id == CoreBase.Game.User.Id;
            for (int i = 0; i < battleData.Reinforces.Count; i++)
            {
                var reinforceUser = battleData.Reinforces[i].User;
                if (reinforceUser.Id == CoreBase.Game.User.Id)
                {
                    mePresent = true;
                    break;
                }
            }
            if (!mePresent)
            {
                return null;
            }
        }

        mailReportHelper.AddCommonBlockSpacing(scroll);
        return new MailReportResult(mail, scroll, scroll.AddChild<ReportMailDetails>(IoCSetup.Resolve<ReportMailDetails>()));
    }

    private static MailReportResult AddReinforceBlocks(Scroll scroll, ReportMailData mail)
    {
        // Reinforcement header, then two columns, receiver first and sender second; there is no
        // details section.
        mailReportHelper.AddReinforcementBlock(scroll);
        mailReportHelper.AddCommonBlockSpacing(scroll);

        var users = scroll.AddChild<MailReportHorizontalLayout>(IoCSetup.Resolve<MailReportHorizontalLayout>());
        users.AddChild<ReportMailUserReinforce>(IoCSetup.Resolve<ReportMailUserReinforce>(new object[] {mail.Reinforce.Receiver, true}));
        users.AddChild<ReportMailUserReinforce>(IoCSetup.Resolve<ReportMailUserReinforce>(new object[] {mail.Reinforce.Sender, false}));
        return null;
    }

    private static MailReportResult AddLootBlocks(Scroll scroll, ReportMailData mail)
    {
        // Resource gain, border and the user's unit block; there is no details section.
        scroll.AddChild<ReportMailResourceGain>(IoCSetup.Resolve<ReportMailResourceGain>());

        mailReportHelper.AddTopPanelBorder(scroll);

        scroll.AddChild<ReportMailUserUnits>(IoCSetup.Resolve<ReportMailUserUnits>(new object[] {true, 5}));
        return null;
    }

    private static MailReportResult AddResourcesBlocks(Scroll scroll, ReportMailData mail)
    {
        // The header depends on the type: giant and titan temples get the failed-resources block,
        // presents get their header, and harvesters get none. Then comes the resources block, and
        // for harvesters, presents and titans a row of two user resource details.
        switch (mail.Type)
        {
            case MailType.TempleGiant:
                scroll.AddChild<ReportResourcesFailedBlock>(IoCSetup.Resolve<ReportResourcesFailedBlock>());
                break;
            case MailType.Present:
                scroll.AddChild<ReportPresentHeader>(IoCSetup.Resolve<ReportPresentHeader>());
                break;
            case MailType.TempleTitan:
                scroll.AddChild<ReportResourcesFailedBlock>(IoCSetup.Resolve<ReportResourcesFailedBlock>());
                break;
        }
        scroll.AddChild<ReportMailResourcesCome>(IoCSetup.Resolve<ReportMailResourcesCome>());
        mailReportHelper.AddCommonBlockSpacing(scroll);

        if (mail.Type == MailType.HarvesterDead
            || mail.Type == MailType.Present
            || mail.Type == MailType.TempleTitan)
        {
            var resourcesUsers = scroll.AddChild<MailReportHorizontalLayout>(IoCSetup.Resolve<MailReportHorizontalLayout>());
            resourcesUsers.AddChild(IoCSetup.Resolve<ReportUserResourcesDetails>(new object[] { true }));
            resourcesUsers.AddChild(IoCSetup.Resolve<ReportUserResourcesDetails>(new object[] { false }));
        }
        return null;
    }

    private static MailReportResult AddHeroMonsterAttackBlocks(Scroll scroll, ReportMailData mail)
    {
        // Hero or advisor monster report. A mail with no battle counts as a victory, and presents
        // show when there are any. Details are skipped when the bonus list for the mail type is
        // empty; other types always get them.
        var monster = mail.Monster;
        var victory = mail.Battle == null || mail.Battle.ResultType == BattleResultType.Victory;
        if (monster.Presents.Count > 0)
        {
            scroll.AddChild<ReportMailMonsterPresents>(IoCSetup.Resolve<ReportMailMonsterPresents>());
        }

        var monsterBlocks = scroll.AddChild<MailReportHorizontalLayout>(IoCSetup.Resolve<MailReportHorizontalLayout>());
        var heroBlock = IoCSetup.Resolve<ReportHeroMonsterAttack>(new object[] {true});
        heroBlock.Victory = victory;
        monsterBlocks.AddChild<ReportHeroMonsterAttack>(heroBlock);

        var enemyBlock = IoCSetup.Resolve<ReportMonsterInfoBlock>(new object[] {false});
        enemyBlock.Victory = !victory;   
        monsterBlocks.AddChild<ReportMonsterInfoBlock>(enemyBlock);

        switch (mail.Type)
        {
            case MailType.HeroMissionMonster:
                if (ReportMailDetailsInformation.GetHeroMonsterBonuses(mail).Count == 0)
                {
                    return null;
                }
                break;
            case MailType.AdvisorMissionReport:
                if (ReportMailDetailsInformation.GetCounselorMonsterBonuses(mail).Count == 0)
                {
                    return null;
                }
                break;
        }
        mailReportHelper.AddSpacingBeforeDetails(scroll);
        return new MailReportResult(mail, scroll, scroll.AddChild<ReportMailDetails>(IoCSetup.Resolve<ReportMailDetails>()));
    }

    private static void AddFailBlock(Scroll scroll, ReportMailData mail)
    {
        // Fills a description block for a failed action. Most reasons index the localized list for
        // that action by the reason's enum value. Some reasons have dedicated texts, and
        // friendly-fire reasons show only the description.
        var failBlock = scroll.AddChild<MailDescriptionBlock>();
        switch (mail.Type)
        {
            case MailType.CantAttack:
                switch (mail.AttackFail.Reason)
                {
                    case AttackFailReason.TargetIsOwnPlayersBuilding:
                        failBlock.Reason = Language.ReportsMoreDetailed_Dialogs.PowerPlaceInStatusDefencePlayrCannotAttack;
                        break;
                    case AttackFailReason.AllianceRestrictionAttackDeclaredOnlyForAllianceMember:
                        switch (mail.AttackFail.Defender.User.Location.Type)
                        {
                            case LocationType.Throne:
                                failBlock.Reason = Language.EmperorKingdom.OnlyMembersClanCanAttackThroneJotunheim;
                                break;
                            default:
                                failBlock.Reason = Language.ReportsMoreDetailed_Dialogs.AttackPowerPlaceCanOnlyClanMember;
                                break;
                        }
                        break;
                    case AttackFailReason.FriendlyFireIsRestrictedCannotAttackFriends:
                        failBlock.OnlyDescription = true;
                        break;
                    default:
                        failBlock.Reason = (string)Language.ReportsMoreDetailed_Dialogs.ActionNotCompleted_Attack[(int) mail.AttackFail.Reason];
                        break;
                }
                break;
            case MailType.CantSpy:
                switch (mail.SpyFail.Reason)
                {
                    case SpyFailReason.AllianceRestrictionSpyDeclaredOnlyForAllianceMember:
                        switch (mail.SpyFail.Defender.User.Location.Type)
                        {
                            case LocationType.Throne:
                                failBlock.Reason = Language.EmperorKingdom.OnlyMembersClanCanSendScoutsThroneJotunheim;
                                break;
                            default:
                                failBlock.Reason = (string)Language.ReportsMoreDetailed_Dialogs.ActionNotCompleted_Espionage[(int) mail.SpyFail.Reason];
                                break;
                        }
                        break;
                    case SpyFailReason.FriendlyFireIsRestrictedCannotSpyFriends:
                        failBlock.OnlyDescription = true;
                        break;
                    default:
                        failBlock.Reason = (string)Language.ReportsMoreDetailed_Dialogs.ActionNotCompleted_Espionage[(int) mail.SpyFail.Reason];
                        break;
                }
                break;
            case MailType.CantReinforce:
                failBlock.Reason = (string)Language.ReportsMoreDetailed_Dialogs.ActionNotCompleted_Reinforcements[(int) mail.ReinforceFail.Reason];
                // A WonderTown target with MainShieldActive overrides the generic reinforcement
                // text.
                if (mail.ReinforceFail.Defender.User.Location.Type == LocationType.WonderTown
                    && mail.ReinforceFail.Reason == ReinforceFailReason.MainShieldActive)
                {
                    failBlock.Reason = Language.ReportsMoreDetailed_Dialogs.ClanStrongholdWasDestroyed;
                }
                if (mail.ReinforceFail.Reason == ReinforceFailReason.FriendlyFireIsRestrictedCannotSupportFriends)
                {
                    failBlock.OnlyDescription = true;
                }
                break;
            case MailType.CantAssault:
                switch (mail.AssaultFail.Reason)
                {
                    case AssaultFailReason.TargetIsOwnPlayersBuilding:
                        failBlock.Reason = mail.AssaultFail.Defender.User.Location.Type == LocationType.Wonder
                            ? Language.ReportsMoreDetailed_Dialogs.PowerPlaceInStatusDefencePlayrCannotAttack
                            : Language.ReportsMoreDetailed_Dialogs.ActionNotCompleted_Onslaught[(int)mail.AssaultFail.Reason].Value;
                        break;
                    case AssaultFailReason.UnexpectedCompetitionComplete:
                        failBlock.Reason = mail.AssaultFail.Defender.User.Location.Type == LocationType.Throne
                                                ? string.Format(Language.EmperorKingdom.OnslaughtCanceledLegendaryCompetitionEndBeforeTroopsSent, Language.Locations.Name[(int)LocationType.Throne].Value)
                                                : Language.Message.OnslaughtCancelledKBattleFinished;
                        break;
                    case AssaultFailReason.FriendlyFireIsRestrictedCannotAssaultFriends:
                        failBlock.OnlyDescription = true;
                        break;
                    default:
                        failBlock.Reason = (string)Language.ReportsMoreDetailed_Dialogs.ActionNotCompleted_Onslaught[(int)mail.AssaultFail.Reason];
                        break;
                }
                break;
            case MailType.CantMonster:
                // CantMonster reasons other than the four listed leave Reason unset.
                switch (mail.MonsterFail.Reason)
                {
                    case MonsterFailReason.AlienCitadelUnableStartBattleOrMarhcWithoutJarl:
                        failBlock.Reason = Language.ReportsMoreDetailed_Dialogs.ForAttackInvadersJarlMustJoinClan;
                        break;
                    case MonsterFailReason.MonsterAlreadySuppressed:
                        failBlock.Reason = Language.ReportsMoreDetailed_Dialogs.InvaderDestroyByJarl;
                        break;
                    case MonsterFailReason.MonsterAlreadySuppressedIndex1:
                        failBlock.Reason = Language.ReportsMoreDetailed_Dialogs.InvaderDestroyByJarl;
                        break;
                    case MonsterFailReason.NotEnoughEnergyOrPositionUnavailable:
                        failBlock.Reason = Language.InvadersReport_Dialog.YourHerodidntHaveEnoughEnergyToAttackInvader;
                        break;
                }
                break;
            case MailType.MonsterArrival:
                switch (mail.MonsterFail.Reason)
                {
                    case MonsterFailReason.MonsterAlreadySuppressed:
                        failBlock.Reason = Language.Advisor.SpiritWasBanishBeforeArrivalAdvisor;
                        break;
                    case MonsterFailReason.MonsterAlreadySuppressedIndex1:
                        failBlock.Reason = Language.Advisor.SpiritWasBanishBeforeArrivalAdvisor;
                        break;
                }                               
                // MonsterArrival sets the description text whatever the reason; only the
                // suppressed reasons also set Reason.
                failBlock.DescriptionText = Language.Advisor.AdvisorNotAbleReachTargetAndReturnedCity;
                break;
        }
    }

    private static void AddCityShieldScanBlock(Scroll scroll, ReportMailData mail)
    {
        // Adds only the shield scan block; ShowMailReport returns null for this type.
        scroll.AddChild<ReportMailCityShieldScan>(IoCSetup.Resolve<ReportMailCityShieldScan>());
    }
}
