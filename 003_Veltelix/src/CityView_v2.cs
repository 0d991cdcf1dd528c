/*
 * Drives the scene for one city. It builds building views, placement cells, map sprites and
 * effects from the city's skin, moves an orthographic camera within the map bounds, and reports
 * when the city has finished loading. GameStartedHandler calls InitCity, which waits for the skin
 * and then builds the map. CreateBuildings then adds a view per building and tracks the ones still
 * loading; once none remain and sprites exist, FireCityLoaded shows the terms-of-use dialog if
 * needed and raises CityLoaded. After that, BuildingManager.Changed keeps the views in step with
 * the data. Zoom and pan are clamped by CalcCameraPosition to limits that UpdateZoomLimits derives
 * from map size and panel heights; subclasses supply the map sprites.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Data;
using DictionaryInfo;
using UnityEngine;
using Material = UnityEngine.Material;

/// <summary>
/// Контроллер для вью города
/// </summary>
public abstract class CityView_v2 : MapView, ICityView
{
	/// <summary>
	/// Used in two ways: as the delay in seconds before the city is hidden behind an opened panel,
	/// and as a 0.8 factor in the double-click zoom threshold and the mip-map offset.
	/// </summary>
	private const float HIDE_OBJECT_TIMEOUT = 0.8f;

	/// <summary>
	/// Set while a ShowZoneCells request waits for the skin level to load, so repeated requests
	/// only update the stored building and freeOnly values and do not queue another callback.
	/// </summary>
	private bool _showZoneCell;
	private Building _showZoneCell_building;
	private bool _showZoneCell_freeOnly;
	/// <summary>
	/// Building views keyed by building key; AddBuildingView uses Dictionary.Add, so adding the
	/// same key twice throws.
	/// </summary>
	private readonly Dictionary<string, BuildingView> _buildingViews = new Dictionary<string, BuildingView>();
	/// <summary>
	/// Views whose assets are still loading; null means no load is in progress, or the city has
	/// already been reported loaded.
	/// </summary>
	protected List<BuildingView> _requiredBuildings;
	private List<GameObject> _cellViews = new List<GameObject>();
	protected GameObject _skinContainer, _citySkinMaterial;
	private GameObject _objectsContainer, _cellsContainer;

	//----------------------------------------------------------

	[Range(0.01f, 1.0f)]
	public float MinimumZoom = 0.25f;
	[Range(0.01f, 1.0f)]
	public float MaximumZoom = 0.75f;
	public float ClickDelta = 10;
	/// <summary>
	/// Current orthographic size in world units, kept between _minimumZoom and _maximumZoom by the
	/// input handlers and UpdateZoomLimits.
	/// </summary>
	public float currentCameraZoom;
	/// <summary>
	/// True until the first UpdateZoomLimits call, which then starts the zoom at the midpoint
	/// between the computed limits.
	/// </summary>
	private bool _resetZoom = true;

	//Видимость для разных объектов
	protected const string IS_ANIMATION_KEY = "Vikings.CityAnimation";
	protected const string IS_DYNAMICSHADOWS_KEY = "Vikings.CityShadows";
	protected const string IS_EFFECTS_KEY = "Vikings.CityEffects";
	protected const string IS_WATER_KEY = "Vikings.CityWater";
	protected bool _dynamicShadows = true;
	protected bool _showEffects;
	protected bool _showWater;
	protected bool _playAnimations = true;

	private Material defaultMtrl;
	private Material animatedMtrl;
	private GameObject cityEffects;
	private Transform cityWater;
	private Transform cityWalkers;

	/// <summary>
	/// Screen margins that CalcCameraPosition adds to the map bounds; UpdateZoomLimits sets the top
	/// and bottom ones from the panel heights times PanelManager's scale.
	/// </summary>
	private float LeftMargine = 0;
	private float TopMargine = 0;
	private float RightMargine = 0;
	private float BottomMargine = 0;

	/// <summary>
	/// Zoom limits in world units, derived from MinimumZoom and MaximumZoom by UpdateZoomLimits;
	/// the two fake values are zoomLimit itself and a tenth of it.
	/// </summary>
	public float _maximumZoom;
	public float _minimumZoom;
	public float _fakeMaxZoom;
	public float _fakeMinZoom;

	private Material cityMaterial;
	protected List<SpriteRenderer> _mapSpriteRenderers;

	//----------------------------------------------------------

	protected Material _mapPartMaterial;
	public Rect MapViewRect;

	public Light LightObject;
	public BundleCaching.Bundle SharedAssetsBundle;
	public BundleCaching.Bundle LocationsSharedAssetsBundle;

	private float _lastClickTime;
	private bool _UIWindowWasClosed;

	/// <summary>
	/// Hides MapView's Instance; it is set in Init.
	/// </summary>
	public new static CityView_v2 Instance { get; private set; }

	public Vector3 CurrentCameraPosition
	{
		get { return _currentCameraPosition; }
	}
	public int CurrentCityId { get; protected set; }

	/// <summary>
	/// Each of these four setters does nothing when the value is unchanged; otherwise it stores the
	/// value in PlayerPrefs as 1 or 0 and pushes it to the scene.
	/// </summary>
	public bool DynamicShadows
	{
		get { return this._dynamicShadows; }
		set
		{
			if (this._dynamicShadows != value)
			{
				this._dynamicShadows = value;
				PlayerPrefs.SetInt(IS_DYNAMICSHADOWS_KEY, (_dynamicShadows ? 1 : 0));
				foreach (var pair in this._buildingViews)
				{
					// Each view rebuilds its shadows against the new setting.
					pair.Value.CreateShadows();
				}

				if (AllianceCityView.Instance != null)
				{
					AllianceCityView.Instance.ToggleShadows();
				}
			}
		}
	}

	public bool ShowEffects
	{
		get { return this._showEffects; }
		set
		{
			if (this._showEffects != value)
			{
				this._showEffects = value;
				PlayerPrefs.SetInt(IS_EFFECTS_KEY, (_showEffects ? 1 : 0));

				if (cityEffects != null)
				{
					for (int i = 0; i < cityEffects.transform.childCount; i++)
					{
						Transform child = cityEffects.transform.GetChild(i);
						// Only children that CheckTransformEffect accepts are toggled, so water
						// and walkers keep their own state.
						if (CheckTransformEffect(child))
						{
							child.gameObject.SetActive(_showEffects);
						}
					}
				}

				foreach (var pair in this._buildingViews)
				{
					pair.Value.ToggleEffects();
				}

				if (AllianceCityView.Instance != null)
				{
					AllianceCityView.Instance.ToggleEffects();
				}
			}
		}
	}

	public bool ShowWater
	{
		get { return this._showWater; }
		set
		{
			if (this._showWater != value)
			{
				this._showWater = value;

				PlayerPrefs.SetInt(IS_WATER_KEY, (_showWater ? 1 : 0));
				if (cityWater != null)
				{
					cityWater.gameObject.SetActive(_showWater);
				}
			}
		}
	}

	public bool PlayAnimations
	{
		get { return _playAnimations; }
		set
		{
			if (_playAnimations == value) return;
			_playAnimations = value;

			PlayerPrefs.SetInt(IS_ANIMATION_KEY, (_playAnimations ? 1 : 0));

			foreach (var pair in this._buildingViews)
			{
				// The check skips views whose Unity objects have already been destroyed.
				if (!pair.Value) continue;
				pair.Value.ToggleAnimations();
			}
		}
	}

	public event EmptyHandler CityLoaded;

	public override void Init()
	{
		base.Init();

		PanelManager.Instance.ScreenSizeChanged += PanelManager_ScreenSizeChanged;

		Instance = this;
	}

	/// <summary>
	/// Recomputes the zoom limits for the new screen, reapplies the zoom and clamps the camera
	/// position again; any running zoom animation is stopped so it cannot undo the new limits.
	/// </summary>
	private void PanelManager_ScreenSizeChanged()
	{
		if (!Active) return;
		if(MapViewRect.width * MapViewRect.height < 1f) return; //Пустое MapViewRect, при первом запуске Init еще не вызывался

		if (zoomCoroutine != null) StopCoroutine(zoomCoroutine);

		UpdateZoomLimits();
		SetZoom();
		_currentCameraPosition = CalcCameraPosition(_currentCameraPosition);
	}

	/// <summary>
	/// Resets the view to an empty city: it unhooks pending building-load handlers, forgets all
	/// views, destroys every child object, and recreates empty skin, object and cell containers.
	/// The loaded flag and city id are also cleared, so InitCity will rebuild even for the same id.
	/// </summary>
	public void CleanUp()
	{
		_isLoaded = false;
		CurrentCityId = 0;

		#region Clean buildings
		if (_requiredBuildings != null)
		{
			foreach (var b in _requiredBuildings)
			{
				b.BuildingLoaded -= BuildingLoadedHandler;
			}
		}
		_requiredBuildings = null;
		_buildingViews.Clear();
		#endregion

		#region Clean skins
		for (int i = 0; i < transform.childCount; i++)
			Destroy(transform.GetChild(i).gameObject);
		_cellViews.Clear();

		ClearMapRenderersOptional();

		_skinContainer = new GameObject("SkinContainer");
		_skinContainer.transform.parent = transform;

		_objectsContainer = new GameObject("ObjectsContainer");
		_objectsContainer.transform.parent = transform;

		_cellsContainer = new GameObject("CellsContainer");
		_cellsContainer.transform.parent = transform;
		#endregion
	}

	/// <summary>
	/// Создает сетку для клеток
	/// </summary>
	public void CreateGrid()
	{
		if ((CoreBase.Game != null) && (CoreBase.Game.BuildingManager != null) &&
		    (CoreBase.Game.BuildingManager.IsBuildingMode || CoreBase.Game.BuildingManager.IsBuildingAdvisorMode))
		{
			ShowZoneCells(CoreBase.Game.BuildingManager.Building);
		}
		else
		{
			ShowZoneCells(null);
		}
	}

	/// <summary>
	/// Cells are shown for the current castle level once its skin level is loaded; a null building
	/// passes through to BuildingPlacement.CanBuild when the cells are built.
	/// </summary>
	public void ShowZoneCells(Building building, bool freeOnly = true)
	{
		if (CoreBase.Game.IsFast) return;

		CoreBase.Log("CityView.ShowZoneCells: _showZoneCell={0}, building={1}", _showZoneCell, building);

		// Old cells are removed before any early return, so a request that ends early still clears
		// the grid.
		RemoveZoneCells();

		if (CoreBase.Game.User == null) return;

		var city = CoreBase.Game.User.GetCity(CurrentCityId);
		CoreBase.Log("CityView.ShowZoneCells: city.Skin=" + city.Skin);
		if (city.Skin == null) return;

		_showZoneCell_building = building;
		_showZoneCell_freeOnly = freeOnly;
		// If a request is already waiting, the stored building and freeOnly values are what the
		// pending callback will use.
		if (_showZoneCell) return;
		_showZoneCell = true;

		city.GetSkinAndLevel(() => ShowZoneCellCallback(city.Castle.Level));
	}

	/// <summary>
	/// Returns the smallest camera x that CalcCameraPosition allows: the left edge plus half the
	/// visible width. Half the width is OrthographicSize times the screen aspect.
	/// </summary>
	public float GetLeftPosition()
	{
		Vector2 cameraSize = Vector2.zero;
		cameraSize.y = CameraHelper.Instance.OrthographicSize;
		cameraSize.x = cameraSize.y * Screen.width / Screen.height;

		return -Helper.ViewportToPixel(LeftMargine) + MapViewRect.x + cameraSize.x;
	}

	/// <summary>
	/// Returns the largest camera y that CalcCameraPosition allows, which is the top edge after the
	/// top margin, minus half the visible height.
	/// </summary>
	public float GetTopPosition()
	{
		Vector2 cameraSize = Vector2.zero;
		cameraSize.y = CameraHelper.Instance.OrthographicSize;
		cameraSize.x = cameraSize.y * Screen.width / Screen.height;

		return Helper.ViewportToPixel(TopMargine + Screen.topOffset) - MapViewRect.y - cameraSize.y;
	}

	public BuildingView GetBuildingViewByKey(string key)
	{
		return _buildingViews.ContainsKey(key) ? _buildingViews[key] : null;
	}

	/// <summary>
	/// Returns the highest-level view of the given type whose level is strictly below level, or
	/// null. Example: views at levels 3, 5 and 7 with level 6 give the level-5 view; with the
	/// default int.MaxValue they give the level-7 view.
	/// </summary>
	public BuildingView GetBuildingViewByType(BuildingType type, int level = int.MaxValue)
	{
		BuildingView buildingView = null;
		foreach (var pair in _buildingViews)
		{
			if (pair.Value.Building.Building.Type == type && pair.Value.Building.Level < level)
			{
				if (buildingView == null || buildingView.Building.Level < pair.Value.Building.Level)
				{
					buildingView = pair.Value;
				}
			}
		}

		return buildingView;
	}

	public CellView GetRandomCellViewOfType(PlacementType placementType)
	{
		int placementId = GetRandomPlacementIdOfType(placementType);
		return GetCellViewByPlacementId(placementId);
	}

	/// <summary>
	/// Picks uniformly from enabled dictionary placements of the given type that no building in the
	/// current city occupies. Returns -1 if the city or placement dictionary is missing or empty,
	/// or if nothing qualifies.
	/// </summary>
	public int GetRandomPlacementIdOfType(PlacementType placementType, int? buidlingId = null)
	{
		List<int> placementIds = new List<int>();
		var city = CoreBase.Game.User.GetCity(this.CurrentCityId);
		if (city == null || CoreBase.Game.Dictionary.BuildingsPlacement == null || CoreBase.Game.Dictionary.BuildingsPlacement.Count == 0)
			return -1;

		foreach (var buildingPair in city.Buildings)
		{
			placementIds.Add(buildingPair.Value.PlacementId);
		}

		List<int> availableIds = new List<int>();
		foreach (var placementPair in CoreBase.Game.Dictionary.BuildingsPlacement)
		{
			if (placementPair.Value.PlacementType == placementType && !placementIds.Contains(placementPair.Value.Id) &&
			    placementPair.Value.Enabled)
			{
				// For fixed placements with a building id, a placement qualifies only if the city
				// manager lists that building as available there.
				if (placementType == PlacementType.Fixed && buidlingId != null)
				{
					List<Building> availableBuildings = CoreBase.Game.CityManager.GetAvailableBuildings(CoreBase.Game.User.CurrentCityId, placementPair.Value.Id);
					if (availableBuildings.Find(b => b.Id == (int)buidlingId) != null)
					{
						availableIds.Add(placementPair.Value.Id);
					}
				}
				else
				{
					availableIds.Add(placementPair.Value.Id);
				}
			}
		}

		if (availableIds.Count == 0)
			return -1;

		int randomIndex = UnityEngine.Random.Range(0, availableIds.Count);
		int placementId = availableIds[randomIndex];
		return placementId;
	}

	#region Unity Handlers

	protected virtual void Awake()
	{
		// These setters act only on change, so values equal to the field defaults (animations and
		// shadows on, effects off) are not written back or pushed again.
		PlayAnimations = Convert.ToBoolean(PlayerPrefs.GetInt(IS_ANIMATION_KEY, 1));
		DynamicShadows = PlayerPrefs.GetInt(IS_DYNAMICSHADOWS_KEY, 1) == 1;
		ShowEffects = PlayerPrefs.GetInt(IS_EFFECTS_KEY, 0) == 1;
		ShowWater = PlayerPrefs.GetInt(IS_WATER_KEY, 1) == 1;

		StartCoroutine(InitCoroutine());
	}

	#endregion

	#region Coroutines

	/// <summary>
	/// Waits until the game is ready and then a further 0.2 s, subscribes to panel and game events,
	/// and positions the camera.
	/// </summary>
	private IEnumerator InitCoroutine()
	{
		while (CoreBase.Game == null || !CoreBase.Game.IsReady)
		{
			yield return null;
		}

		yield return new WaitForSeconds(0.2f);
		PanelManager.Instance.PanelOpened += PanelOpenedHandler;
		PanelManager.Instance.PanelWillChange += PanelWillChangeHandler;
		PanelManager.Instance.PanelAllClosed += PanelAllClosedHandler;
		CoreBase.Game.GameStarted += GameStartedHandler;
		CoreBase.Game.GameStopped += GameStoppedHandler;

		if (MinimumZoom != 0 && MaximumZoom != 0 && MaximumZoom > MinimumZoom)
        {
	        // Example: MinimumZoom 0.25 and MaximumZoom 0.75 give 0.5. This fractional value is
	        // replaced by the midpoint in world units when UpdateZoomLimits first runs with
	        // _resetZoom set.
	        currentCameraZoom = MinimumZoom + (MaximumZoom - MinimumZoom)/2;
        }
		RestoreCameraPosition();
	}

	private Coroutine zoomCoroutine;

	/// <summary>
	/// Animates zoom and position together toward the minimum or maximum zoom using SmoothDamp with
	/// a 0.3 s smoothing time, then snaps to the exact targets. SetZoom reclamps the position on
	/// every frame.
	/// </summary>
	private IEnumerator SwitchZoomCoroutine(bool toMin, Vector3 positionDiff)
	{
		Vector3 targetPosition = CameraHelper.Instance.position + positionDiff;

		float currentZoomSpeed = 0;
		Vector3 currentScrollSpeed = new Vector3(0,0,0);
		float time = 0;

		float targetZoom = toMin ? _minimumZoom : _maximumZoom;
		while (!Mathf.Approximately(currentCameraZoom, targetZoom))
		{
			yield return null;
			currentCameraZoom = Mathf.SmoothDamp(currentCameraZoom, targetZoom, ref currentZoomSpeed, 0.3f);
			_currentCameraPosition = Vector3.SmoothDamp(_currentCameraPosition, targetPosition, ref currentScrollSpeed, 0.3f);
			SetZoom();
			time += Time.deltaTime;
		}
		currentCameraZoom = targetZoom;

		_currentCameraPosition = targetPosition;
		SetZoom();
	}
	#endregion

	/// <summary>
	/// Ignored while the view is inactive or a tutorial camera move runs. A click on an interactive
	/// object within ClickDelta world units is passed to that object; otherwise a second click
	/// within 0.3 s toggles the zoom toward the clicked point.
	/// </summary>
	protected override void InputControllerClickEvent(Vector3 position)
	{
		if (!Active || _tutorialShowPlacementCoroutine != null)
		{
			return;
		}

		if (zoomCoroutine != null) StopCoroutine(zoomCoroutine);


		Vector3 worldPosition = Camera.main.ScreenToWorldPoint(position);
		Collider2D intersectedCollider = Physics2D.OverlapCircle((Vector2)worldPosition, ClickDelta);
		if (intersectedCollider != null)
		{
			var interactiveObject = intersectedCollider.GetComponentInParent<InteractiveMapObject>();
			if (interactiveObject != null)
			{
				interactiveObject.OnClick();
				return;
			}
		}

		if (Time.time - _lastClickTime < 0.3)
		{
			// Zooms in if the camera is beyond 80% of the maximum, and out otherwise. Example:
			// with a maximum of 1000, a zoom of 900 is above 800, so it animates to the minimum.
			zoomCoroutine = StartCoroutine(SwitchZoomCoroutine(currentCameraZoom > _maximumZoom * HIDE_OBJECT_TIMEOUT, worldPosition - CameraHelper.Instance.position));
		}

		_lastClickTime = Time.time;
	}

	protected override void InputControllerZoomEvent(float delta)
	{
		if (!Active || _tutorialShowPlacementCoroutine != null) return;
		if (zoomCoroutine != null) StopCoroutine(zoomCoroutine);

		// delta scales the orthographic size, so a factor below 1 zooms in.
		currentCameraZoom = Mathf.Clamp(currentCameraZoom * delta, _minimumZoom, _maximumZoom);

		// For limits where the minimum is below the maximum, this runs from 0 at the minimum zoom
		// to -1 at the maximum; after the 0.8 factor the shader receives 0 down to -0.8.
		float offset = (currentCameraZoom - _minimumZoom) / (_minimumZoom - _maximumZoom);
		offset *= HIDE_OBJECT_TIMEOUT;
		if (cityMaterial != null) cityMaterial.SetFloat("_MipMapLevel", offset);

		SetZoom();

		CheckWaterfallSound();
		CheckBarracksSound();
	}

	/// <summary>
	/// Applies currentCameraZoom to the camera and reclamps the position, since a larger size
	/// narrows the allowed range of positions.
	/// </summary>
	private void SetZoom()
	{
		CameraHelper.Instance.OrthographicSize = currentCameraZoom;

		_currentCameraPosition = CalcCameraPosition(_currentCameraPosition);
		CameraHelper.Instance.SetPosition(_currentCameraPosition);
	}

	protected override void InputControllerScrollEvent(Vector3 delta, Vector3 pixelDelta)
	{
		if (!Active)
		{
			return;
		}

		if (zoomCoroutine != null) StopCoroutine(zoomCoroutine);

		// The drag delta is subtracted so the map follows the pointer, then clamped to the map
		// bounds.
		_currentCameraPosition = CalcCameraPosition(_currentCameraPosition - delta);
		CameraHelper.Instance.SetPosition(_currentCameraPosition);

		CheckWaterfallSound();
		CheckBarracksSound();
	}

	/// <summary>
	/// Applies building changes for the current city only; other cities and a city without a loaded
	/// skin are ignored. Afterwards the cell grid and the upgrade markers are refreshed, because
	/// occupancy and requirements may have changed.
	/// </summary>
	protected void BuildingManagerChangedHandler(UpdateTypes type, int cityId, List<string> keys)
	{
		if (cityId != CurrentCityId) return;

		var city = CoreBase.Game.User.GetCity(cityId);
		if (city.Skin == null) return;

		foreach (var key in keys)
		{
			var building = DataHelper.GetBuildingData(key, cityId);
			switch (type)
			{
				case UpdateTypes.Add:
					var view = AddBuildingView(building);
					if (view == null) break;
					view.Init(CoreBase.Game.User.GetCity(CurrentCityId), building);
					break;
				case UpdateTypes.Update:
					if (!_buildingViews.ContainsKey(key)) break;
					// The view moves to the grid point of the building's possibly new placement;
					// the skin's Y is negated into world space.
					var point = city.Skin.Grid[building.PlacementId];
					_buildingViews[key].transform.localPosition = new Vector3(point.X, -point.Y, 0);

					int layer = 0;
					city.Skin.Layers.TryGetValue(building.PlacementId, out layer);

					// An explicit skin layer above zero wins; otherwise the grid Y is used as the
					// layer. AddBuildingView uses the same rule.
					if (layer > 0)
					{
						_buildingViews[key].Layer = layer;
					}
					else
					{
						_buildingViews[key].Layer = point.Y;
					}

					_buildingViews[key].Upgrade(building);
					break;
				case UpdateTypes.Remove:
					if (!_buildingViews.ContainsKey(key)) break;
					_buildingViews[key].Destroy();
					_buildingViews.Remove(key);
					break;
			}
		}

		CreateGrid();
		CheckDependencies();
	}

	/// <summary>
	/// Creates an uninitialised view under the objects container at the building's grid point and
	/// registers it by key. Returns null if there is no user, no skin, or the placement is missing
	/// from the grid; callers must still call Init.
	/// </summary>
	protected BuildingView AddBuildingView(BuildingData building)
	{
		if (CoreBase.Game.User == null) return null;
		var city = CoreBase.Game.User.GetCity(CurrentCityId);
		if (city.Skin == null) return null;
		if (!city.Skin.Grid.ContainsKey(building.PlacementId))
		{
			CoreBase.LogError("Grid doesn't contain placement id={0}", building.PlacementId);
			return null;
		}

		var go = new GameObject("Building_id" + building.Id + "_pl" + building.PlacementId);
		// The concrete BuildingView type comes from IoCSetup, so a subclass can be substituted.
		BuildingView view = (BuildingView) go.AddComponent(IoCSetup.ResolveType<BuildingView>());
		_buildingViews.Add(building.Key, view);
		go.transform.parent = _objectsContainer.transform;
		Point point = city.Skin.Grid[building.PlacementId];
		int layer = 0;
		city.Skin.Layers.TryGetValue(building.PlacementId, out layer);
		if (layer > 0)
		{
			view.Layer = layer;
		}
		else
		{
			view.Layer = point.Y;
		}
		go.transform.localPosition = new Vector3(point.X, -point.Y, 0);

		return view;
	}

	protected virtual void GameStartedHandler()
	{
		if (CoreBase.Params.IsDebug)
		{
			Ngui.gui.LoadScreenPanel.DebugText = "9. Init city view";
		}
		Ngui.gui.LoadScreenPanel.IncrementStep(0.95f);
		InitCity(CoreBase.Game.User.CurrentCityId);
	}

	/// <summary>
	/// In fast mode only the city id is reset, so existing views survive and the next InitCity is
	/// not skipped for the same id; otherwise the scene is torn down and both shared bundles are
	/// released.
	/// </summary>
	protected virtual void GameStoppedHandler()
	{
		// A city still waiting for its map sprites is not loaded for the stopped game.
		Helper.StopWait("CityView.FireDelayedCityLoaded");
		// Removed here because CreateBuildings adds it again on each city load.
		CoreBase.Game.BuildingManager.Changed -= BuildingManagerChangedHandler;
		if (CoreBase.Game.IsFast)
		{
			CurrentCityId = 0;
			return;
		}

		CleanUp();

		if (SharedAssetsBundle != null)
		{
			SharedAssetsBundle.Unload(false);
		}

		SharedAssetsBundle = null;

		if (LocationsSharedAssetsBundle != null)
		{
			LocationsSharedAssetsBundle.Unload(false);
		}

		LocationsSharedAssetsBundle = null;
	}

	/// <summary>
	/// Once a panel opens over the active city, the city's objects are hidden and its camera is
	/// turned off after HIDE_OBJECT_TIMEOUT seconds, unless the scene became visible in the
	/// meantime. Both the flag and the named wait cancel this, so whichever happens first stops it.
	/// </summary>
	private void PanelOpenedHandler(DynamicControl v)
	{
		if (!Active) return;
		if (PanelManager.Instance.IsSceneVisible && ViewSwitcher.Instance.CurrentView == this) return;
		_UIWindowWasClosed = false;
		Helper.Wait(HIDE_OBJECT_TIMEOUT, () =>
		{
			if(_UIWindowWasClosed) return;
			ToggleCityObjects(false);
			CameraHelper.Instance.TargetCamera.enabled = false;
		}, "CityView.IncreaseFPS");
	}

	/// <summary>
	/// Only reacts when the scene is about to become visible and this view is current; it cancels
	/// any pending hide and restores the objects and the camera.
	/// </summary>
	private void PanelWillChangeHandler(bool isSceneWillVisible)
	{
		if (!isSceneWillVisible || ViewSwitcher.Instance.CurrentView != this) return;
		_UIWindowWasClosed = true;
		Helper.StopWait("CityView.IncreaseFPS");
		ToggleCityObjects(true);
		CameraHelper.Instance.TargetCamera.enabled = true;
	}

	private void PanelAllClosedHandler()
	{
		PanelWillChangeHandler(PanelManager.Instance.IsSceneVisible);
	}

	private void ToggleCityObjects(bool visible)
	{
		ToggleSkins(visible);
		ToggleBuildings(visible);
	}

	private void ToggleSkins(bool visible)
	{
		for (int i = 0; i < transform.childCount; i++)
		{
			Transform child = transform.GetChild(i);
			if (child.name == "SkinContainer")
			{
				child.gameObject.SetActive(visible);
			}
		}
	}

	/// <summary>
	/// Each view's first child is treated as its visual, and only that child is toggled.
	/// </summary>
	private void ToggleBuildings(bool visible)
	{
		foreach (var view in _buildingViews)
		{
			view.Value.ToggleAnimations(visible);

			Transform child = view.Value.gameObject.transform;
			if (child.childCount == 0) continue;

			Transform visual = child.GetChild(0);
			if (!visual) continue;
			visual.gameObject.SetActive(visible);
		}
	}

	/// <summary>
	/// Does nothing if the city is already current. The tracking event is still sent before that
	/// check.
	/// </summary>
	protected void InitCity(int CityId)
	{
		BackofficeTracker.FirebaseTrackLoadEvent("090", "init_start");
		if (CurrentCityId == CityId) return;
		// In fast mode the existing views are kept, and CreateBuildings reconciles them with the
		// new data instead of rebuilding.
		if (!CoreBase.Game.IsFast)
		{
			CleanUp();
		}
		CurrentCityId = CityId;

		CityData city = CoreBase.Game.User.GetCity(CurrentCityId);
		city.GetSkinAndLevel(() =>
		{
			// A game stopped (CleanUp resets the id) or followed by another before the skin loaded
			// leaves the view, and its tutorial, to the running game's city.
			if (CurrentCityId != city.Id || city != CoreBase.Game.User.CurrentCity) return;
			CitySkinLoadCallback(city);
			Helper.Wait(0.6f, () => { Ngui.gui.LoadScreenPanel.IncrementStep(1f); });
		});
	}

	/// <summary>
	/// In normal mode, creates a container per skin material at that material's offset, at z 1
	/// behind buildings, and builds the map into it; then it places the camera and starts music.
	/// Buildings are created in both modes.
	/// </summary>
	private void CitySkinLoadCallback(CityData city)
	{
		if (!CoreBase.Game.IsFast)
		{
			for (int i = 0; i < city.Skin.Materials.Count; i++)
			{
				var material = city.Skin.Materials[i];

				_citySkinMaterial = new GameObject("CitySkinMaterial_" + i);
				_citySkinMaterial.transform.parent = _skinContainer.transform;
				_citySkinMaterial.transform.localPosition = new Vector3(material.X, -material.Y, 1);

				// CreateCityMap runs once per material and replaces cityEffects and
				// _mapSpriteRenderers on each pass, so those fields end up referring to the last
				// material's objects.
				CreateCityMap();
			}

			RestoreCameraPosition();
			SoundManager.Instance.PlayMusicByName("city_map");
		}
		IntroManager.ShowGui(true);
		CreateBuildings(city);
	}

	/// <summary>
	/// Fast mode reconciles existing views: it removes views whose keys the city lacks, then
	/// updates or adds each building. In that case nothing is added to _requiredBuildings, so
	/// UpdateLoadingState reports the city loaded at once. Normal mode adds every building and
	/// waits for those not yet loaded.
	/// </summary>
	private void CreateBuildings(CityData city)
	{
		CreateGrid();
		if (CoreBase.Game.IsFast)
		{
			_requiredBuildings = new List<BuildingView>(city.Buildings.Count);
			foreach (var pair in _buildingViews.ToList())
			{
				var needToRemove = !city.Buildings.ContainsKey(pair.Key);
				if (needToRemove)
				{
					//remove building
					BuildingManagerChangedHandler(UpdateTypes.Remove, city.Id, new List<string>() { pair.Key });
				}
			}

			foreach (var pair in city.Buildings)
			{
				var needToUpdate = _buildingViews.ContainsKey(pair.Value.Key);
				//update building
				BuildingManagerChangedHandler(needToUpdate ? UpdateTypes.Update : UpdateTypes.Add, city.Id, new List<string>() { pair.Key });
			}
		}
		else
		{
			_requiredBuildings = new List<BuildingView>(city.Buildings.Count);
			foreach (var pair in city.Buildings)
			{
				// Views that are not yet loaded are added to _requiredBuildings here; that list's
				// count gates the loaded event.
				AddBuildingForLoading(city, pair.Value);
			}
			CoreBase.LogWarning("CreateBuildings: requiredBuildings={0}, allBuildings={1}", _requiredBuildings.Count, city.Buildings.Count);
		}
		//событие изменения состояния зданий
		CoreBase.Game.BuildingManager.Changed += BuildingManagerChangedHandler;

		CheckDependencies();
		RestoreCameraPosition();

		UpdateLoadingState();
	}

	/// <summary>
	/// Already loaded views need nothing more; others subscribe to BuildingLoaded and join the
	/// required list until BuildingLoadedHandler removes them.
	/// </summary>
	protected virtual void AddBuildingForLoading(CityData city, BuildingData building)
	{
		BuildingView view = AddBuildingView(building);
		if (view == null) return;
		view.Init(city, building);
		if (view.IsLoaded)
		{
			CoreBase.Log("CityView_v2.AddBuildingForLoading: view={0}, requiredBuildings={1} , id={4}, type={2}({3})", view.BuildingId, _requiredBuildings.Count, view.Type.ToString(), (int)view.Type, view.BuildingKey);
		}
		else
		{
			view.BuildingLoaded += BuildingLoadedHandler;
			_requiredBuildings.Add(view);
			CoreBase.Log("CityView_v2.AddBuildingForLoading: view={0}, not loaded, waiting, type={1}({2})", view.BuildingId, view.Building.Building.Type, (int)view.Building.Building.Type);
		}
	}

	protected void BuildingLoadedHandler(BuildingView view)
	{
		view.BuildingLoaded -= BuildingLoadedHandler;
		// After CleanUp or a completed load the list is null, so late load notifications only
		// unsubscribe.
		if (_requiredBuildings == null)
		{
			CoreBase.LogWarning("CityView_v2.BuildingLoadedHandler: view={0}, requiredBuildings=null", view.BuildingId);
			return;
		}
		_requiredBuildings.Remove(view);
		CoreBase.Log("CityView_v2.BuildingLoadedHandler: view={0}, requiredBuildings={1}, id={2}, id={3}", view.BuildingId, _requiredBuildings.Count, view.BuildingKey, view.Building.Building.Id);
		UpdateLoadingState();
	}

	protected virtual void UpdateLoadingState()
	{
		// Fires only once: the list is nulled before firing, so later calls return early.
		if (_requiredBuildings == null || _requiredBuildings.Count > 0) return;
		_requiredBuildings = null;
		FireDelayedCityLoaded();
	}

	/// <summary>
	/// Outside fast mode, checks every frame until the subclass reports map sprites, then fires.
	/// The named wait is what GameStoppedHandler cancels.
	/// </summary>
	private void FireDelayedCityLoaded()
	{
		if (CoreBase.Game.IsFast)
		{
			CoreBase.Log("CityView_v2.FireDelayedCityLoaded: Game.IsFast");
			FireCityLoaded();
			return;
		}
		//чтобы успели отрисоваться
		CoreBase.Log("CityView_v2.FireDelayedCityLoaded: IsSpritesExist={0}", IsSpritesExist);
		if (IsSpritesExist)
		{
			FireCityLoaded();
		}
		else
		{
			Helper.Wait1Frame(FireDelayedCityLoaded, "CityView.FireDelayedCityLoaded");
		}
	}

	/// <summary>
	/// Marks the city loaded and hides the load screen. If terms of use must be shown after start
	/// and the accepted version is older than the current one, acceptance is deferred to the
	/// dialog.
	/// </summary>
	protected virtual void FireCityLoaded()
	{
		_isLoaded = true;
		BackofficeTracker.FirebaseTrackLoadEvent("100", "init_success");
		Ngui.gui.LoadScreenPanel.Visible = false;

		if (CoreBase.Params.TermsOfUseShowingType.HasFlag(TermsOfUseShowingType.AfterStart) &&
				CoreBase.Game.BalancerData.TermsOfUseVersion < CoreBase.Params.TermsOfUseVersion
		)
		{
			EmptyHandler onAccepted = () =>
			{
				CoreBase.Server.Game.SetTermsOfUseVersion(CoreBase.Params.TermsOfUseVersion);
			};
			// The delegate is multicast, so accepting first sends the new version to the server
			// and then runs TermsOfUseAccepted.
			onAccepted += TermsOfUseAccepted;
			PanelManager.OpenTermsOfUseDialog(onAccepted);
		}
		else
			TermsOfUseAccepted();
	}

	private void TermsOfUseAccepted()
	{
		TutorialManager.Instance.Activate();
		if (CityLoaded != null)
			CityLoaded();
		Ngui.gui.LoadScreenPanel.IsFast = false;
	}

	protected abstract IEnumerator LoadMapSprites();

	protected virtual GameObject CreateCityEffects()
	{
		GameObject prefab = PoolManager.Instance.GetResource<GameObject>("Effects/CityEffects/CityEffects");
		return Instantiate(prefab);
	}

	/// <summary>
	/// The sprite parameter is not read. The effects are created first so SetupCityEffects can
	/// parent them under the current material container before the map sprites are created and
	/// assigned.
	/// </summary>
	private void CreateCityMap(Sprite sprite = null)
	{
		cityEffects = CreateCityEffects();

		SetupCityEffects();

		_mapSpriteRenderers = new List<SpriteRenderer>();
		CreateMapSprites();
		AssignSprites();
	}

	/// <summary>
	/// Finds the Water and WalkersStuff children, applies the stored water and effects settings,
	/// and leaves walkers untouched.
	/// </summary>
	private void SetupCityEffects()
	{
		if (!cityEffects) return;

		cityEffects.transform.parent = _citySkinMaterial.transform;

		cityWater = cityEffects.transform.Find("Water");
		cityWalkers = cityEffects.transform.Find("WalkersStuff");
		if (cityWater != null)
		{
			cityWater.gameObject.SetActive(_showWater);
			//Through water floor
			cityWater.GetComponent<Renderer>().sharedMaterial.renderQueue = 2001;
		}

		for (int i = 0; i < cityEffects.transform.childCount; i++)
		{
			Transform child = cityEffects.transform.GetChild(i);
			if (CheckTransformEffect(child))
			{
				child.gameObject.SetActive(_showEffects);
			}
		}
	}

	protected virtual bool CheckTransformEffect(Transform child)
	{
		return child != cityWater && child != cityWalkers;
	}

	/// <summary>
	/// Keeps re-requesting the skin until the castle level it was called for matches the current
	/// one and that level is loaded; only then does it clear the pending flag and build the cells.
	/// </summary>
	private void ShowZoneCellCallback(int castleLevel)
	{
		CityData city = CoreBase.Game.User.GetCity(CurrentCityId);
		var cityCastleLevel = city.Castle.Level;
		var isCurrentLevelNotLoaded = cityCastleLevel != castleLevel || !city.Skin.IsLevelLoaded(cityCastleLevel);
		CoreBase.Log("CityView_v2.ShowZoneCellCallback: isCurrentLevelNotLoaded=" + isCurrentLevelNotLoaded);
		if (isCurrentLevelNotLoaded)
		{
			city.GetSkinAndLevel(() => ShowZoneCellCallback(cityCastleLevel));
			return;
		}

		// Cleared here so that a later ShowZoneCells can issue a new request.
		_showZoneCell = false;
		var buildingsPlacementIds = new List<int>();
		if (_showZoneCell_freeOnly)
		{
			foreach (var pair in city.Buildings)
			{
				buildingsPlacementIds.Add(pair.Value.PlacementId);
			}
		}

		var cellPrefab = PoolManager.Instance.GetResource<GameObject>("ViewPrefabs/CellView/CellView");
		var sb = new StringBuilder();
		_cellViews.Clear();

		// One cell is created per placement of the current level that passes all filters: occupied
		// (when freeOnly), missing from the grid, missing from the dictionary, or not buildable
		// for the stored building are skipped.
		foreach (int pid in city.Skin.LevelPlacements[cityCastleLevel])
		{
			if (_showZoneCell_freeOnly && buildingsPlacementIds.Contains(pid))
				continue;
			if (!city.Skin.Grid.ContainsKey(pid))
				continue;
			if (!CoreBase.Game.Dictionary.BuildingsPlacement.ContainsKey(pid))
				continue;

			var buildingPlacement = CoreBase.Game.Dictionary.BuildingsPlacement[pid];
			if (!buildingPlacement.CanBuild(_showZoneCell_building))
				continue;

			var view = Instantiate(cellPrefab);
			_cellViews.Add(view);
			sb.Remove(0, sb.Length);
			sb.Append("pl");
			sb.Append(pid);
			sb.Append("_t");
			sb.Append(buildingPlacement.PlacementTypeString);
			view.name = sb.ToString();
			view.transform.parent = _cellsContainer.transform;
			// z is -2, which places cells in front of buildings at 0 and the map at 1.
			view.transform.localPosition = new Vector3(city.Skin.Grid[pid].X, -city.Skin.Grid[pid].Y, -2);

			CellView cellView = view.GetComponent<CellView>();
			if (cellView != null)
			{
				cellView.PlacementId = pid;
				cellView.CityId = CurrentCityId;
			}
		}

		for (int i = _cellViews.Count - 1; i >= 0; i--)
		{
			// Cells built while the view is inactive stay hidden until ChangeActiveState shows
			// them.
			_cellViews[i].SetActive(Active);
		}
	}

	public void RemoveZoneCells()
	{
		// Destroying the container removes every cell under it, so _cellViews may hold destroyed
		// objects until the next ShowZoneCellCallback clears it.
		Destroy(_cellsContainer);
		_cellsContainer = new GameObject("CellsContainer");
		_cellsContainer.transform.parent = transform;
	}

	/// <summary>
	/// Marks a view upgradable only when GetUpgradeProblems returns a result with no requirements;
	/// a null result counts as not upgradable.
	/// </summary>
	private void CheckDependencies()
	{
		var city = CoreBase.Game.User.GetCity(CurrentCityId);

		foreach (var pair in city.Buildings)
		{
			var building = pair.Value;
			if (!_buildingViews.ContainsKey(building.Key)) continue;

			var conditions = DataHelper.GetUpgradeProblems(building);
			var hasBuildDependencies = conditions != null && conditions.Requirements.Count == 0;

			_buildingViews[pair.Key].SetCanUpgrade(hasBuildDependencies);
		}
	}

	private void RestoreCameraPosition()
	{
		// In fast mode the camera is only placed while switching to the city view.
		if (CoreBase.Game.IsFast)
		{
			if (!ViewSwitcher.Instance.IsSwitching || ViewSwitcher.Instance.CurrentViewType != GUILocationType.City) return;
		}

		if (!_inputController) return;
		if (CoreBase.Game == null || !CoreBase.Game.IsReady || CoreBase.Game.User == null) return;

		CityData city = CoreBase.Game.User.GetCity(CurrentCityId);
		if (city.Skin == null) return;

		// The map rectangle spans the skin size from the origin, and the zoom limits depend on it,
		// so it must be set before UpdateZoomLimits.
		MapViewRect = new Rect(0, 0, city.Skin.Width, city.Skin.Height);
		UpdateZoomLimits();

		CameraHelper.Instance.SetAngle(0);
		CameraHelper.Instance.CameraDistance = GetCameraDistance();
		CameraHelper.Instance.SetOrthographic(true, GetFarClipping());
		CameraHelper.Instance.OrthographicSize = currentCameraZoom;

		// The camera is always placed at this fixed point, clamped into bounds, rather than at its
		// previous position.
		_currentCameraPosition = CalcCameraPosition(new Vector2(1810, -1500));
		CameraHelper.Instance.SetPosition(_currentCameraPosition);
	}

	protected virtual float GetCameraDistance()
	{
		return 4000;
	}

	protected virtual float GetFarClipping()
	{
		return 4000;
	}

	/// <summary>
	/// Derives the zoom range from the screen and map. Example: a 1920x1080 screen with 100 and 80
	/// px panels at scale 1 leaves 900 px visible, so the ratio is 1.2; a 4000x3000 map gives
	/// min(1800, 1125) = 1125. Maximum is 0.75 x 1125 = 843.75 and minimum is 0.25 x 1125 = 281.25;
	/// the first start is at 562.5.
	/// </summary>
	private void UpdateZoomLimits()
	{
		LeftMargine = 0;
		TopMargine = PanelManager.Instance.LargeUpPanelHeight * PanelManager.Instance.Scale;
		RightMargine = 0;
		BottomMargine = PanelManager.Instance.BottomPanelHeight * PanelManager.Instance.Scale;

		float visibleHeight = Screen.height - (PanelManager.Instance.LargeUpPanelHeight + PanelManager.Instance.BottomPanelHeight) * PanelManager.Instance.Scale;
		float heightRatio = Screen.height / visibleHeight;
		// The second term limits the half-height so that the half-width, the size times the
		// aspect, fits half the map width.
		float zoomLimit = Mathf.Min(heightRatio * MapViewRect.height / 2, Screen.height / (float)Screen.width * MapViewRect.width / 2);

		_maximumZoom = MaximumZoom * zoomLimit;
		_fakeMaxZoom = zoomLimit;
		_minimumZoom = MinimumZoom * zoomLimit;
		_fakeMinZoom = 0.1f * zoomLimit;

		float halfMapWidth = MapViewRect.width / 2;
		// Both limits are floored at 1, and the minimum never exceeds the maximum.
		_maximumZoom = Mathf.Max(Mathf.Min(_maximumZoom, halfMapWidth, zoomLimit), 1f);
		_minimumZoom = Mathf.Max(Mathf.Min(_minimumZoom, _maximumZoom), 1f);

		if (_resetZoom)
		{
			_resetZoom = false;
			currentCameraZoom = (_maximumZoom - _minimumZoom) / 2 + _minimumZoom;
		}

		currentCameraZoom = Mathf.Clamp(currentCameraZoom, _minimumZoom, _maximumZoom);
		CameraHelper.Instance.OrthographicSize = currentCameraZoom;
	}

	//----------------------------------------------------------

	public bool IsLoaded
	{
		get { return _isLoaded; }
	}
	private bool _isLoaded;

	/// <summary>
	/// Switches the view on or off. It stops both camera coroutines, toggles light, objects, cells
	/// and input subscriptions, and on activation loads map sprites unless they exist and the map
	/// is kept loaded.
	/// </summary>
	public override System.Collections.IEnumerator ChangeActiveState(bool activate)
	{
		CoreBase.Log("CityView.ChangeActiveState.begin: {0}->{1}", Active, activate);
		if (Active == activate) yield break;
		if (zoomCoroutine != null)
		{
			StopCoroutine(zoomCoroutine);
			zoomCoroutine = null;
		}
		if (_tutorialShowPlacementCoroutine != null)
		{
			StopCoroutine(_tutorialShowPlacementCoroutine);
			_tutorialShowPlacementCoroutine = null;
		}
		Active = activate;

		//Свет
		if (LightObject && LightObject.gameObject)
		{
			LightObject.gameObject.SetActive(activate);
		}

		ToggleCityObjects(activate);

		// Activation marks the window as closed, so a pending PanelOpenedHandler callback will not
		// hide the city.
		_UIWindowWasClosed = activate;

		if (activate)
		{
			Subscribe();
			for (int i = _cellViews.Count - 1; i >= 0; i--)
			{
				_cellViews[i].SetActive(true);
			}

			if (_objectsContainer != null)
				_objectsContainer.SetActive(true);
			RestoreCameraPosition();
			if (IsSpritesExist && CoreBase.Params && !CoreBase.Params.UnloadCityMap)
			{
				yield break;
			}
			// The subclass enumerator is driven by hand, and each yielded value is passed on so
			// this coroutine waits on the same instructions.
			var coroutine = LoadMapSprites();
			while (coroutine.MoveNext()) yield return coroutine.Current;
			CreateMapSpritesOptional();
			AssignSprites();
		}
		else
		{
			Unsubscribe();
			for (int i = _cellViews.Count - 1; i >= 0; i--)
			{
				_cellViews[i].SetActive(false);
			}

			if (_objectsContainer != null)
				_objectsContainer.SetActive(false);

			// Sprites are unloaded on deactivation only when UnloadCityMap is set or Params is
			// absent.
			if (CoreBase.Params && !CoreBase.Params.UnloadCityMap)
			{
				yield break;
			}
			UnloadMapSprites();
		}
	}

	protected abstract void ClearMapRenderersOptional();

	/// <summary>
	/// Drops sprite references from each renderer still alive, leaving the renderers in place for
	/// AssignSprites.
	/// </summary>
	protected virtual void UnloadMapSprites()
	{
		if (_mapSpriteRenderers == null) return;
		for (int i = 0; i < _mapSpriteRenderers.Count; i++)
		{
			var r = _mapSpriteRenderers[i];
			if (!r) continue;
			r.sprite = null;
		}
	}

	protected abstract void CreateMapSprites();

	protected abstract void CreateMapSpritesOptional();

	protected abstract void AssignSprites();

	public abstract bool IsSpritesExist
	{
		get;
	}

	protected virtual void CheckWaterfallSound()
	{}

	protected virtual void CheckBarracksSound()
	{}

	/// <summary>
	/// Searches only cells currently shown; returns null when none has the id, including for the -1
	/// that GetRandomPlacementIdOfType returns when nothing qualifies.
	/// </summary>
	private CellView GetCellViewByPlacementId(int placementId)
	{
		CellView[] cellViews = _cellsContainer.GetComponentsInChildren<CellView>();

		foreach (var cellView in cellViews)
		{
			if (cellView.PlacementId == placementId)
				return cellView;
		}

		return null;
	}

	/// <summary>
	/// Centres the camera on the first unoccupied dictionary placement, in enumeration order, where
	/// the building can be built; returns false if none qualifies.
	/// </summary>
	public bool ShowPlacement(Building building)
	{
		List<int> placementIds = new List<int>();
		CityData city = CoreBase.Game.User.GetCity(this.CurrentCityId);
		foreach (var buildingPair in city.Buildings)
		{
			placementIds.Add(buildingPair.Value.PlacementId);
		}

		foreach (var placementPair in CoreBase.Game.Dictionary.BuildingsPlacement)
		{
			//Есть здание на этой позиции
			if (placementIds.Contains(placementPair.Key))
				continue;

			//Не подходит для этого здания
			if (!placementPair.Value.CanBuild(building))
				continue;

			ShowPlacement(placementPair.Key);
			return true;
		}
		return false;
	}

	private Coroutine _tutorialShowPlacementCoroutine;

	/// <summary>
	/// Replaces any running tutorial camera move. Returns false without moving if there is no input
	/// controller, no skin, or the placement has no grid point.
	/// </summary>
	public bool TutorialShowPlacement(int placementId, Action callback)
	{
		if (_tutorialShowPlacementCoroutine != null)
		{
			StopCoroutine(_tutorialShowPlacementCoroutine);
			_tutorialShowPlacementCoroutine = null;
		}
		if (!_inputController) return false;
		CityData city = CoreBase.Game.User.GetCity(CurrentCityId);
		if (city.Skin == null) return false;
		if (!city.Skin.Grid.ContainsKey(placementId)) return false;

		Point point = city.Skin.Grid[placementId];

		Vector2 position = new Vector2(point.X, -point.Y);
		_tutorialShowPlacementCoroutine = StartCoroutine(TutorialShowPlacementCoroutine(position, callback));
		return true;
	}

	/// <summary>
	/// If the camera is off target, it first zooms out to 98% of the maximum, then zooms in to 101%
	/// of the minimum while panning to the target, and finally snaps with clamping. Click and zoom
	/// input are ignored throughout; scrolling is not.
	/// </summary>
	private IEnumerator TutorialShowPlacementCoroutine(Vector3 targetPosition, Action callback)
	{
		bool needToMove = false;
		Vector3 positionDiff = targetPosition - CameraHelper.Instance.position;
		if (Mathf.Abs(positionDiff.x) > 0 || Mathf.Abs(positionDiff.y) > 0)
		{
			needToMove = true;
		}

		float currentZoomSpeed = 0;

		if (needToMove)
		{
			while (currentCameraZoom < _maximumZoom * 0.98f)
			{
				yield return null;
				currentCameraZoom = Mathf.SmoothDamp(currentCameraZoom, _maximumZoom, ref currentZoomSpeed, 0.3f);
				SetZoom();
			}
		}

		currentZoomSpeed = 0;
		Vector3 currentMoveSpeed = Vector3.zero;

		positionDiff = targetPosition - CameraHelper.Instance.position;
		while (currentCameraZoom > _minimumZoom * 1.01f)
		{
			yield return null;
			currentCameraZoom = Mathf.SmoothDamp(currentCameraZoom, _minimumZoom, ref currentZoomSpeed, 0.3f);
			_currentCameraPosition = Vector3.SmoothDamp(_currentCameraPosition, targetPosition, ref currentMoveSpeed, 0.3f);
			SetZoom();
		}

		_currentCameraPosition = CalcCameraPosition(targetPosition);
		SetZoom();

		yield return new WaitForEndOfFrame();
		// The handle is cleared before the callback so the callback can start another move or
		// accept input.
		_tutorialShowPlacementCoroutine = null;
		if (callback != null)
		{
			callback();
		}
	}

	public void ShowPlacement(int placementId)
	{
		if (!_inputController) return;
		CityData city = CoreBase.Game.User.GetCity(CurrentCityId);
		if (city.Skin == null) return;
		if (!city.Skin.Grid.ContainsKey(placementId)) return;

		Point point = city.Skin.Grid[placementId];

		_currentCameraPosition = CalcCameraPosition(new Vector2(point.X, -point.Y));
		CameraHelper.Instance.SetPosition(_currentCameraPosition);
	}

	private Vector3
		_currentCameraPosition = Vector2.zero;

	/// <summary>
	/// Clamps a camera centre so the visible area, half-width by half-height, stays inside the map
	/// plus margins. Example: size 562.5 at 16:9 gives a half-width of 1000, so on a 4000-wide map
	/// with zero margins, x is held in [1000, 3000]. World y is negative downward, so the map spans
	/// from -height up to 0.
	/// </summary>
	private Vector2 CalcCameraPosition(Vector2 vector2)
	{
		Vector2 cameraSize = Vector2.zero;
		cameraSize.y = CameraHelper.Instance.OrthographicSize;
		cameraSize.x = cameraSize.y * Screen.width / Screen.height;

		vector2.x = Mathf.Clamp(vector2.x,
			-Helper.ViewportToPixel(LeftMargine) + MapViewRect.x + cameraSize.x,
			Helper.ViewportToPixel(RightMargine) + MapViewRect.x + MapViewRect.width - cameraSize.x);
		vector2.y = Mathf.Clamp(vector2.y,
			-Helper.ViewportToPixel(BottomMargine + Screen.bottomOffset) - MapViewRect.y - MapViewRect.height + cameraSize.y,
			Helper.ViewportToPixel(TopMargine + Screen.topOffset) - MapViewRect.y - cameraSize.y);
		return vector2;
	}
}
