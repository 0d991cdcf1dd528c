/*
 * Tracks the device safe-area insets and animates top and bottom UI offsets that shrink the NGUI
 * camera's viewport, reacting to panel, dialog and load-screen changes. EnsureInitialized must run
 * first. It finds the camera tagged "NGUICamera", subscribes to panel and visibility events,
 * creates a ScreenSafeAreaUI, and then runs the handlers once to seed state; Destroy removes the
 * subscriptions and the UI. Panel events recompute scene visibility and the number of stacked
 * dialogs, and that number is passed to the UI for shading. UpdateOffsetVisibility runs an
 * interpolation coroutine on PanelManager that raises CurrentUiOffsetChanged on every frame, and
 * each post-render of the UI camera reapplies the viewport from the current offsets.
 */
using System.Collections;
using UnityEngine;

public class ScreenSafeAreaManager : IScreenSafeAreaManager {
	protected bool _inited;

	protected int _topSafeAreaSize;
	protected int _bottomSafeAreaSize;

	protected bool _isSafeAreaReceived;

	protected int _currentTopUiOffset;
	protected int _currentBottomUiOffset;

	protected IEnumerator _offsetShowHideCoroutine;

	protected bool _isSceneVisible;
	protected bool _isGuiForceUpdateNow;

	protected int _lastSequentialDialogsCount;

	protected Camera _uiCamera;

	protected ScreenSafeAreaUI _screenSafeAreaUI;

	public int TopSafeAreaSize {
		get {
			// Stays 0 until the safe area has been received; each read retries the lookup.
			EnsureSafeAreaReceived();

			return _topSafeAreaSize;
		}
	}

	public int BottomSafeAreaSize {
		get {
			EnsureSafeAreaReceived();

			return _bottomSafeAreaSize;
		}
	}

	public event EmptyHandler CurrentUiOffsetChanged;

	public bool IsSafeAreaReceived {
		get { return EnsureSafeAreaReceived(); }
	}

	/// <summary>
	/// The safe area counts as received only once it differs from the full screen height, with a
	/// nonzero bottom inset or a shorter height; until then the sizes stay 0 and every call checks
	/// again. Example: nativeHeight 2436, y 102, height 2202 gives top 2436-102-2202=132 and bottom
	/// 102.
	/// </summary>
	protected bool EnsureSafeAreaReceived() {
		if (!_isSafeAreaReceived) {
			var safeArea = Screen.GetSafeArea();
			if (((int)safeArea.y != 0 || Screen.nativeHeight != (int)safeArea.height)) {
				_isSafeAreaReceived = true;
				_topSafeAreaSize = (int)(Screen.nativeHeight - safeArea.y - safeArea.height);
				_bottomSafeAreaSize = (int)safeArea.y;
			}
		}

		return _isSafeAreaReceived;
	}

	public int CurrentTopUiOffset {
		// Reports 0 while resizing is disabled or the offset is hidden; the raw fields keep the
		// animated value underneath.
		get { return AllowViewportResizingByTopOffset && IsUiOffsetVisible ? _currentTopUiOffset : 0; }
	}
	public int CurrentBottomUiOffset {
		get { return AllowViewportResizingByBottomOffset && IsUiOffsetVisible ? _currentBottomUiOffset : 0; }
	}

	public virtual bool IsUiOffsetVisible {
		get {
			EnsureSafeAreaReceived();

			// With the load screen hidden the offset is always visible; otherwise it is visible
			// only while no scene is showing.
			if (Ngui.gui != null && !Ngui.gui.LoadScreenPanel.Visible) {
				return true;
			}
			return !_isSceneVisible;
		}
	}

	public bool AllowViewportResizingByTopOffset { get; protected set; }
	public bool AllowViewportResizingByBottomOffset { get; protected set; }

	public void EnsureInitialized() {
		if (_inited) {
			return;
		}

		// Set before the camera lookup, so a failed lookup is not retried on later calls.
		_inited = true;

		AllowViewportResizingByTopOffset = true;
		AllowViewportResizingByBottomOffset = true;

		// Find NGUI scaling camera
		var go = GameObject.FindGameObjectWithTag("NGUICamera");
		if (go) {
			_uiCamera = go.GetComponent<Camera>();
		}
		if (!_uiCamera) {
			Debug.LogError("ScreenSafeAreaManager: NGUICamera not found");
			return;
		}

		SubscribeToEvents();
		// The UI must exist before the handlers below run, because PanelVisibilityChanged calls
		// RefreshShading on it.
		CreateUi();

		// Custom init logic is down here

		PanelsChangedHandler();
		LoadScreenVisibleChangedHandler();
	}

	public void Destroy() {
		if (!_inited) {
			return;
		}

		UnsubscribeFromEvents();
		CleanUi();
	}

	protected virtual void SubscribeToEvents() {
		Camera.onPostRender += CameraPostRenderHandler;
		PanelManager.Instance.PanelOpened += PanelOpenedHandler;
		PanelManager.Instance.PanelClosed += PanelClosedHandler;
		PanelManager.Instance.PanelAllClosed += PanelAllClosedHandler;

		Ngui.gui.LoadScreenPanel.VisibleChanged += LoadScreenVisibleChangedHandler;
		Ngui.gui.NewHeroLevel.VisibleChanged += PanelVisibilityChanged;
		Ngui.gui.Waiting.SignVisibleProperty.OnChange += PanelVisibilityChanged;
		Ngui.gui.InputBlockerPanel.SpotVisibleProperty.OnChange += PanelVisibilityChanged;
		Ngui.gui.InputBlockerPanel.DialogShadingVisibleProperty.OnChange += PanelVisibilityChanged;
		Ngui.gui.InputBlockerPanel.TutorialDialogVisibleProperty.OnChange += PanelVisibilityChanged;
	}

	protected virtual void UnsubscribeFromEvents() {
		Camera.onPostRender -= CameraPostRenderHandler;
		PanelManager.Instance.PanelOpened -= PanelOpenedHandler;
		PanelManager.Instance.PanelClosed -= PanelClosedHandler;
		PanelManager.Instance.PanelAllClosed -= PanelAllClosedHandler;

		Ngui.gui.LoadScreenPanel.VisibleChanged -= LoadScreenVisibleChangedHandler;
		Ngui.gui.NewHeroLevel.VisibleChanged -= PanelVisibilityChanged;
		Ngui.gui.Waiting.SignVisibleProperty.OnChange -= PanelVisibilityChanged;
		Ngui.gui.InputBlockerPanel.SpotVisibleProperty.OnChange -= PanelVisibilityChanged;
		Ngui.gui.InputBlockerPanel.DialogShadingVisibleProperty.OnChange -= PanelVisibilityChanged;
		Ngui.gui.InputBlockerPanel.TutorialDialogVisibleProperty.OnChange -= PanelVisibilityChanged;
	}

	protected virtual void CreateUi() {
		if (_screenSafeAreaUI) {
			_screenSafeAreaUI.Clean();
		} else {
			// Reuses an existing UI after cleaning it, otherwise instantiates the platform prefab;
			// either way it is rebound to this manager.
			_screenSafeAreaUI = ScreenSafeAreaUI.CreateSuitableUi(this);
		}

		_screenSafeAreaUI.InitWithScreenSafeAreaManager(this);
	}

	protected virtual void CleanUi() {
		if (_screenSafeAreaUI) {
			Object.Destroy(_screenSafeAreaUI);
		}
	}

	public void UpdateOffsetVisibility(bool isFullscreen, bool forced) {
		// While the load screen shows, the offsets snap to the full safe-area sizes without
		// animation.
		if (Ngui.gui.LoadScreenPanel.Visible) {
			_currentTopUiOffset = TopSafeAreaSize;
			_currentBottomUiOffset = BottomSafeAreaSize;
			return;
		}

		KingdomLocation.ForceUIUpdate = true;

		// Stops a running animation first so two coroutines never write the offsets at once;
		// isFullscreen only drops the bottom target, and the top always goes to TopSafeAreaSize.
		if (_offsetShowHideCoroutine != null) {
			PanelManager.Instance.StopCoroutine(_offsetShowHideCoroutine);
		}
		PanelManager.Instance.StartCoroutine(_offsetShowHideCoroutine = HideShowOffsetCoroutine(!isFullscreen, forced));
	}

	/// <summary>
	/// Interpolates from the currently reported offsets toward the targets over 0.1 s when forced
	/// or 0.4 s otherwise. Example: bottom 0 to 102 over 0.4 s with a 0.1 s frame gives t 0.25 and
	/// an offset of (int)25.5=25. The frame that pushes time past totalTime clamps t to 1, so the
	/// loop ends exactly on the target.
	/// </summary>
	IEnumerator HideShowOffsetCoroutine(bool show, bool forced) {
		var startTopOffset = CurrentTopUiOffset;
		var startBottomOffset = CurrentBottomUiOffset;
		var targetTopOffset = TopSafeAreaSize;
		var targetBottomOffset = show ? BottomSafeAreaSize : 0;
		var time = 0f;
		var totalTime = forced ? 0.1f : 0.4f;
		while (time <= totalTime) {
			time += Time.deltaTime;
			var t = totalTime <= Mathf.Epsilon ? 1f : Helper.Clamp01(time / totalTime);
			_currentTopUiOffset = (int)(startTopOffset + (targetTopOffset - startTopOffset) * t);
			_currentBottomUiOffset = (int)(startBottomOffset + (targetBottomOffset - startBottomOffset) * t);

			FireCurrentUiOffsetChanged();

			yield return null;
		}

		KingdomLocation.ForceUIUpdate = false;

		// Cleared so a later call does not stop a coroutine that has already finished.
		_offsetShowHideCoroutine = null;
	}

	void FireCurrentUiOffsetChanged() {
		if (CurrentUiOffsetChanged != null) {
			CurrentUiOffsetChanged();
		}
	}

	void PanelClosedHandler(DynamicControl v) {
		PanelsChangedHandler();
	}

	void PanelOpenedHandler(DynamicControl v) {
		PanelsChangedHandler();
	}

	void PanelAllClosedHandler() {
		PanelsChangedHandler();
	}

	void PanelsChangedHandler() {
		// Determine scene visibility
		var p = PanelManager.Instance.ActivePanel;
		// A full screen on top hides the scene while that screen is visible; for a dialog or an
		// empty stack, PanelManager decides.
		if (p != null && !(p is DynamicDialog)) {
			// Last panel is not a dialog panel
			_isSceneVisible = !p.Visible;
		} else {
			// Last panel is a dialog one
			_isSceneVisible = PanelManager.Instance.IsSceneVisible;
		}

		if (Ngui.gui.LoadScreenPanel.Visible) {
			ForceUpdateGui();
		}

		PanelVisibilityChanged();
	}

	void LoadScreenVisibleChangedHandler() {
		var isLoadScreenVisible = Ngui.gui.LoadScreenPanel.Visible;
		// Load screen shown means no offset; hidden means the full safe area; the forced update
		// applies this to the viewport at once.
		_currentTopUiOffset = isLoadScreenVisible ? 0 : TopSafeAreaSize;
		_currentBottomUiOffset = isLoadScreenVisible ? 0 : BottomSafeAreaSize;

		ForceUpdateGui();
	}

	protected virtual void ForceUpdateGui() {
		// Guards against re-entering while the broadcast updates below are running.
		if (_isGuiForceUpdateNow) {
			return;
		}

		_isGuiForceUpdateNow = true;

		// Forceful GUI update
		UpdateCameraViewport();
		PanelManager.Instance.UpdateScale();

		// Keep GUI in sync
		UIRoot.first.Update();
		UIRoot.first.GetComponent<UIPanel>().Update();
		Ngui.Instance.BroadcastMessage("Update");
		UIRoot.Broadcast("UpdateAnchors");

		_isGuiForceUpdateNow = false;
	}

	void UpdateCameraViewport() {
		if (!_uiCamera) {
			return;
		}
		// Normalized rect. Example: height 2436, top 132, bottom 102 gives y 0.0419 and height
		// 1-0.0542-0.0419=0.9039.
		float topOffset = (float)CurrentTopUiOffset / Screen.nativeHeight;
		float bottomOffset = (float)CurrentBottomUiOffset / Screen.nativeHeight;
		_uiCamera.rect = new Rect(0, bottomOffset, 1, 1 - topOffset - bottomOffset);
	}

	void CameraPostRenderHandler(Camera camera) {
		if (camera != _uiCamera) {
			return;
		}

		// Lets the UI draw its overlays, then puts back the viewport.
		_screenSafeAreaUI.CameraPostRender(camera);

		// Since NGUI might restore viewport under the hood we'd best to restore it here
		UpdateCameraViewport();
	}

	protected virtual int GetVisiblePanelCount() {
		// These dialogs aren't tracked by PanelManager
		var newHeroLevel = Ngui.gui.NewHeroLevel.Visible;
		var tutorialDialog = Ngui.gui.InputBlockerPanel.SpotVisible
		                     || Ngui.gui.InputBlockerPanel.DialogShadingVisible
		                     || Ngui.gui.InputBlockerPanel.TutorialDialogVisible;
		var waitingPanel = Ngui.gui.Waiting.SignVisible;

		// Assuming that if there is a newly-open screen (like a KingdomLocation) then
		// all other dialogs under it are already closed OR closing (hiding) at the moment.
		// So we need to ignore them.
		var visiblePanelCount = 0;
		// Walks from the top of the stack and counts created dialogs until the first non-dialog
		// screen. Example: screen, dialog, dialog plus the waiting sign gives 3.
		for (var i = PanelManager.Instance.PanelCount - 1; i >= 0; i--) {
			var panel = PanelManager.Instance.GetPanel(i);
			if (!(panel is DynamicDialog)) {
				// We got a screen
				break;
			}
			if (panel.IsCreated) {
				visiblePanelCount++;
			}
		}
		if (newHeroLevel) {
			visiblePanelCount++;
		}
		if (tutorialDialog) {
			visiblePanelCount++;
		}
		if (waitingPanel) {
			visiblePanelCount++;
		}

		return visiblePanelCount;
	}

	protected void PanelVisibilityChanged() {
		var visiblePanelCount = GetVisiblePanelCount();
		// Notifies the UI only when the count changes; the stored count starts at 0, so an initial
		// count of 0 sends nothing.
		if (_lastSequentialDialogsCount == visiblePanelCount) {
			return;
		}
		_lastSequentialDialogsCount = visiblePanelCount;

		_screenSafeAreaUI.RefreshShading(visiblePanelCount);
	}
}
