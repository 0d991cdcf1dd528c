/*
 * Unity canvas version of the safe-area UI. It shows a top panel sized to the current top offset,
 * a shading overlay for stacked dialogs, and two buttons for a shield boost timer and the alliance
 * market. Awake caches icon sprites and child components and starts hidden. After
 * InitWithScreenSafeAreaManager binds the manager, LateUpdate polls its offsets and resizes the
 * panel only when they change. Game start and stop events show or hide the controls and attach
 * per-second and alliance-change updates for the button labels and icons; Clean detaches all of
 * it.
 */
using System.Collections.Generic;
using Data;
using static Language;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;
using UnityEngine.UI;

public class ScreenSafeAreaUI_Unity : ScreenSafeAreaUI {
	public Button LeftButton;
	public Button RightButton;
	public RectTransform TopPanel;
	public Graphic TopShadingPanel;
	public GameObject[] AllUiControls;

	Canvas _canvas;
	CanvasScaler _canvasScaler;
	GraphicRaycaster _canvasRaycaster;

	IScreenSafeAreaManager _screenSafeAreaManager;

	int _lastTopOffset;
	int _lastBottomOffset;

	Text _leftButtonText;
	Text _rightButtonText;
	Image _leftButtonIcon;
	Image _rightButtonIcon;
	Dictionary<string, Sprite> _icons = new Dictionary<string, Sprite>();

	void Awake() {
		var iconNames = new[] {"shield_on", "shield_off", "clan_on", "clan_off"};
		foreach (var iconName in iconNames) {
			// Keys must match the names UpdateLeftButton and UpdateRightButton look up.
			_icons.Add(iconName, Resources.Load<Sprite>("iPhoneX/icons/" + iconName));
		}

		_canvas = GetComponentInChildren<Canvas>();
		_canvasScaler = _canvas.GetComponent<CanvasScaler>();
		_canvasRaycaster = _canvas.GetComponent<GraphicRaycaster>();

		_leftButtonText = LeftButton.GetComponentInChildren<Text>();
		_rightButtonText = RightButton.GetComponentInChildren<Text>();
		_leftButtonIcon = LeftButton.GetComponentInChildren<Image>();
		_rightButtonIcon = RightButton.GetComponentInChildren<Image>();

		// Stays disabled until an offset change with a positive top offset turns it on.
		_canvas.enabled = false;
		_canvasRaycaster.enabled = false;

		RefreshShading(0);
		SetUiControlsVisibility(false);
	}

	void LateUpdate() {
		if (_screenSafeAreaManager == null) {
			return;
		}

		// Canvas buttons take clicks only while NGUI processes events and no input blocker shows.
		_canvasRaycaster.enabled = UICamera.ProcessEvents && !Ngui.gui.InputBlockerPanel.BlockerVisible;

		var topOffset = _screenSafeAreaManager.CurrentTopUiOffset;
		var bottomOffset = _screenSafeAreaManager.CurrentBottomUiOffset;
		// The last offsets start at 0, so while offsets stay 0 the handler never runs and the
		// canvas stays off.
		if (_lastTopOffset == topOffset && _lastBottomOffset == bottomOffset) {
			return;
		}

		_lastTopOffset = topOffset;
		_lastBottomOffset = bottomOffset;
		CurrentOffsetChangedHandler(_lastTopOffset, _lastBottomOffset);
	}

	public override void InitWithScreenSafeAreaManager(IScreenSafeAreaManager screenSafeAreaManager) {
		base.InitWithScreenSafeAreaManager(screenSafeAreaManager);

		_screenSafeAreaManager = screenSafeAreaManager;

		LeftButton.onClick.AddListener(LeftButtonClickHandler);
		RightButton.onClick.AddListener(RightButtonClickHandler);

		CoreBase.Game.GameStarted += GameStartedHandler;
		CoreBase.Game.GameStopped += GameStoppedHandler;
		// GameStarted has already fired by this point, so the handler runs directly.
		if (CoreBase.Game.IsStarted) {
			GameStartedHandler();
		}
	}

	void SubscribeToInGameEvents() {
		if (!CoreBase.Game) {
			return;
		}

		BaseManager.PerSecondEvent += PerSecondEventHandler;
		CoreBase.Game.AllianceManager.AllianceChanged += AllianceChangedHandler;
	}

	void UnsubscribeFromInGameEvents() {
		if (!CoreBase.Game) {
			return;
		}

		BaseManager.PerSecondEvent -= PerSecondEventHandler;
		// AllianceManager may already be gone when the game stops, so this is checked separately.
		if (CoreBase.Game.AllianceManager != null) {
			CoreBase.Game.AllianceManager.AllianceChanged -= AllianceChangedHandler;
		}
	}

	public override void Clean() {
		base.Clean();

		// Skips removal when the UI was never bound.
		if (_screenSafeAreaManager == null) {
			return;
		}

		LeftButton.onClick.RemoveListener(LeftButtonClickHandler);
		RightButton.onClick.RemoveListener(RightButtonClickHandler);

		CoreBase.Game.GameStarted -= GameStartedHandler;
		CoreBase.Game.GameStopped -= GameStoppedHandler;

		UnsubscribeFromInGameEvents();

		_screenSafeAreaManager = null;
	}

	public override void RefreshShading(int sequentialDialogsCount) {
		base.RefreshShading(sequentialDialogsCount);

		// Starts from clear, so one dialog gives alpha 0.5625 and two give 0.703; at zero dialogs
		// the panel is disabled.
		var shadingColor = Color.clear;
		var isDialogVisible = sequentialDialogsCount > 0;
		for (var i = 0; i < sequentialDialogsCount; i++) {
			ShadeColor(ref shadingColor, _dialogShadingColor);
		}

		TopShadingPanel.color = shadingColor;
		TopShadingPanel.enabled = isDialogVisible;
	}

	void UpdateLeftButton() {
		if (!CoreBase.Game || !CoreBase.Game.IsStarted) {
			return;
		}

		BoostData shield = null;
		var userHasShield = CoreBase.Game.User.Boosts.TryGetValue(BoostType.DeathWatch, out shield);
		// Shows the shield's remaining time, or the inactive label when no DeathWatch boost
		// exists.
		_leftButtonText.text = userHasShield ? Helper.SecondsToString(shield.RemainingTime, separator: " ") : IphoneX_Interface.InActive;
		_leftButtonIcon.sprite = _icons[userHasShield ? "shield_on" : "shield_off"];
	}

	void UpdateRightButton() {
		if (!CoreBase.Game || !CoreBase.Game.IsStarted) {
			return;
		}

		var alliance = CoreBase.Game.User.Alliance;
		// Only the icon depends on membership; the label is always the store text.
		var hasAlliance = alliance != null && alliance.Id > 0;

		_rightButtonText.text = IphoneX_Interface.Store;
		_rightButtonIcon.sprite = _icons[hasAlliance ? "clan_on" : "clan_off"];
	}

	void CurrentOffsetChangedHandler(int topOffset, int bottomOffset) {
		if (!_screenSafeAreaManager.IsSafeAreaReceived) {
			_canvas.enabled = false;
			return;
		}

		_canvas.enabled = topOffset > 0;
		if (!_canvas.enabled) {
			return;
		}

		// Converts native pixels to canvas reference units. Example: reference width 768 on a
		// 1536-pixel screen gives 0.5, so a 132-pixel offset becomes 66 units.
		var scaleFactor = _canvasScaler.referenceResolution.x / Screen.nativeWidth;
		TopPanel.sizeDelta = new Vector2(TopPanel.sizeDelta.x, topOffset * scaleFactor);
	}

	void SetUiControlsVisibility(bool isVisible) {
		foreach (var control in AllUiControls) {
			control.SetActive(isVisible);
		}
		// Forces layout now, so toggled controls are measured before the next frame.
		Canvas.ForceUpdateCanvases();
	}

	void GameStartedHandler() {
		SetUiControlsVisibility(true);
		UpdateLeftButton();
		UpdateRightButton();

		SubscribeToInGameEvents();
	}

	void GameStoppedHandler() {
		SetUiControlsVisibility(false);

		UnsubscribeFromInGameEvents();
	}

	void AllianceChangedHandler(UpdateTypes updateType) {
		UpdateRightButton();
	}

	void PerSecondEventHandler() {
		UpdateLeftButton();
	}

	void LeftButtonClickHandler() {
		// Ensure boost screen is not visible already
		// Needed when we're in Status Screen and in market (notches button click)
		if (PanelManager.Instance.ActivePanel is BoostShopPanel) {
			return;
		}

		PanelManager.OpenBoostShop(BoostType.DeathWatch);
		SoundManager.Instance.PlaySoundByName("click_base", string.Empty);
	}

	void RightButtonClickHandler() {
		var alliance = CoreBase.Game.User.Alliance;
		// Without an alliance (null or Id 0) the promo dialog opens instead of the market.
		if (alliance == null || alliance.Id == 0) {
			// User doesn't have an alliance
			PanelManager.Instance.OpenPanel(IoCSetup.ResolveType<AllianceMarketPromoDialog>(), openDelay: -1f);
			SoundManager.Instance.PlaySoundByName("click_base", string.Empty);
			return;
		}

		// Ensure market screen is not visible already
		// Needed when we're in Status Screen and in market (notches button click)
		if (PanelManager.Instance.ActivePanel is AllianceMarketMainMenuPanel) {
			return;
		}

		// The market panel is opened with the user's alliance id under the key "allianceId".
		var data = new PanelData();
		data.Set("allianceId", alliance.Id);
		PanelManager.Instance.OpenPanel(IoCSetup.ResolveType<AllianceMarketMainMenuPanel>(), data, openDelay: -1f);
		SoundManager.Instance.PlaySoundByName("alliance", string.Empty);
	}
}
