/*
 * Shows an alliance city as a scrollable, zoomable 2D map: four sprite tiles form the background,
 * one BuildingView per city building sits at a fixed placement point from Grid, and CellView
 * objects mark placements where a building may go. ChangeActiveState clears the view and asks the
 * city to load its map. The load callback builds tiles, effects and buildings, and counts
 * outstanding building loads in _requiredBuildings until the loading panel can be hidden. Input
 * events pan and zoom an orthographic camera, and every position passes through CalcCameraPosition
 * so the view stays inside MapViewRect plus the panel margins. Zoom stays between limits that
 * UpdateZoomLimits derives from screen and panel sizes, and building changes from the alliance
 * building manager are applied only while the map is loaded and the view active.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Braredex.Vikings.Server.API.Dictionary;
using System.Text;

public class AllianceCityView : MapView, ICityView
{
    /// <summary>
    /// Height of the two lower map tiles; MapViewRect is 3301 tall, which is 2048 for the upper
    /// tiles plus this 1253.
    /// </summary>
    private const int SECOND_PART_HEIGHT = 1253;
    /// <summary>
    /// Serves both as the delay before hiding city objects under an opened panel and as the 0.8
    /// factor that picks the double-click zoom direction.
    /// </summary>
    private const float HIDE_OBJECT_TIMEOUT = 0.8f;

    /// <summary>
    /// Placement ids in the order ShowZoneCellCallback considers them for cells; only ids also
    /// present in Grid and in the placement dictionary get a cell.
    /// </summary>
    protected List<int> LevelPlacements { get; set; }

    /// <summary>
    /// Maps a placement id to a map point; X becomes local x, Y is negated into local y and is also
    /// used as the building view's Layer.
    /// </summary>
    protected Dictionary<int, Point> Grid { get; set; }

    /// <summary>
    /// Set in Init, so it points to the most recent view that ran Init and is null before that.
    /// </summary>
    public static AllianceCityView Instance { get; private set; }

    /// <summary>
    /// Re-entry guard around ShowZoneCellCallback; the callback clears it as its first step, so it
    /// is set only during that synchronous call.
    /// </summary>
    private bool _showZoneCell;
    /// <summary>
    /// Building and free-only filter from the last ShowZoneCells call, read by
    /// ShowZoneCellCallback; a null building is passed to CanBuild as is.
    /// </summary>
    private DictionaryInfo.Building _showZoneCell_building;
    private bool _showZoneCell_freeOnly;

    //Getters

    public Vector3 CurrentCameraPosition
    {
        get { return _currentCameraPosition; }
    }

    public int CurrentCityId { get; protected set; }

    /// <summary>
    /// Number of building views still loading; -1 means no load is tracked, and when it reaches 0
    /// UpdateLoadingState hides the loading panel once and resets it to -1.
    /// </summary>
    protected int _requiredBuildings = -1;

    protected GameObject _skinContainer;
    protected GameObject _citySkinMaterial;
    private GameObject _objectsContainer;
    private GameObject _cellsContainer;

    private List<GameObject> _cellViews = new List<GameObject>();
    /// <summary>
    /// Building views keyed by building Key; AddBuildingView reuses an entry with the same key
    /// instead of creating a second object.
    /// </summary>
    private readonly Dictionary<string, BuildingView> _buildingViews = new Dictionary<string, BuildingView>();

    /// <summary>
    /// Current orthographic size of the camera; larger values show more of the map. The zoom
    /// handlers and UpdateZoomLimits keep it within _minimumZoom.._maximumZoom.
    /// </summary>
    public float currentCameraZoom;

    protected const string IS_WATER_KEY = "Vikings.CityWater";

    private Material defaultMtrl;
    private Material animatedMtrl;
    protected GameObject cityEffects;
    private Transform cityFires;
    /// <summary>
    /// Panel margins in screen pixels, set by UpdateZoomLimits and passed through
    /// Helper.ViewportToPixel in CalcCameraPosition to widen the allowed camera area.
    /// </summary>
    private float LeftMargine;
    private float TopMargine;
    private float RightMargine;
    private float BottomMargine;

    /// <summary>
    /// Fractions of the screen-derived fakeMax in UpdateZoomLimits; with the defaults the camera
    /// size ranges from a quarter to three quarters of it.
    /// </summary>
    [Range(0.01f, 1f)]public float MinimumZoom = 0.25f;
    [Range(0.01f, 1f)]public float MaximumZoom = 0.75f;

    /// <summary>
    /// Actual orthographic size limits computed by UpdateZoomLimits, never below 1.
    /// </summary>
    public float _maximumZoom;

    public float _minimumZoom;

    public float _fakeMaxZoom;
    public float _fakeMinZoom;

    /// <summary>
    /// Radius of the physics overlap circle used to hit-test a click, in world units, which equal
    /// map pixels because the map sprites use one pixel per unit.
    /// </summary>
    public float ClickDelta = 10f;
    /// <summary>
    /// True until the first UpdateZoomLimits call, which centers the zoom in its range once; later
    /// calls only clamp.
    /// </summary>
    private bool _resetZoom = true;

    private Material cityMaterial;
    protected List<SpriteRenderer> _mapSpriteRenderers;
    protected Material _mapPartMaterial;

    /// <summary>
    /// Map bounds in world units: x runs from MapViewRect.x to x + width, and y runs downward from
    /// -y to -(y + height).
    /// </summary>
    public Rect MapViewRect;

    public Light LightObject;

    /// <summary>
    /// Set once OnCityMapLoaded has built the map; ChangeActiveState waits on it, and
    /// BuildingChangedHandler ignores events until it is true.
    /// </summary>
    private bool _mapLoaded;
    /// <summary>
    /// Time of the last click that hit no interactive object; two such clicks less than 0.3 apart
    /// toggle the zoom.
    /// </summary>
    private float _lastClickTime = 0f;

    private Coroutine zoomCoroutine;

    private const string IncreaseFrameTimeWaiter = "AllianceCityView.IncreaseFPS"; //runtime id for wait command
    /// <summary>
    /// Set when the scene becomes visible again, so a delayed hide from PanelOpenedHandler does
    /// nothing if it still runs.
    /// </summary>
    private bool _UIWindowWasClosed;

    /// <summary>
    /// Camera target that every pan and zoom path clamps and then pushes to CameraHelper.
    /// </summary>
    private Vector3 _currentCameraPosition = Vector2.zero;

    private Coroutine _tutorialShowPlacementCoroutine;
    
    /// <summary>
    /// Declared with new, so it hides the MapView method, and a call through a MapView reference
    /// does not reach this version.
    /// </summary>
    public new void ToggleShadows()
    {
        foreach (var building in _buildingViews)
        {
            building.Value.CreateShadows();
        }
    }

	/// <summary>
	/// Reads the effects setting from CityView_v2.Instance, so that instance must exist. Fires are
	/// set first and skipped in the loop, so each effect child is toggled once.
	/// </summary>
	public virtual void ToggleEffects()
	{
		if (cityFires != null)
		{
			cityFires.gameObject.SetActive (CityView_v2.Instance.ShowEffects);
		}

		if (cityEffects != null)
		{
            for (int i1 = 0; i1 < cityEffects.transform.childCount; i1++)
            {
                Transform child = cityEffects.transform.GetChild(i1);
                if (child != cityFires)
                {
					child.gameObject.SetActive (CityView_v2.Instance.ShowEffects);
                }
            }
		}

		foreach (var building in _buildingViews)
		{
			building.Value.ToggleEffects ();
		}
	}

    public new void ToggleAnimations()
    {
        foreach (var building in _buildingViews)
        {
            building.Value.ToggleAnimations();
        }
    }

    /// <summary>
    /// Registers the screen resize handler, publishes Instance and builds the placement grid.
    /// </summary>
    public override void Init()
    {
        base.Init();
        PanelManager.Instance.ScreenSizeChanged += PanelManager_ScreenSizeChanged;
        AllianceCityView.Instance = this;
        InitGrid();
    }

    protected virtual void InitGrid()
    {
        LevelPlacements = new List<int>()
        {
            1, 2, 3, 4, 5, 6, 7, 8, 9, 10
        };

        // Fixed map points per placement id; AddBuildingView and ShowZoneCellCallback skip ids
        // missing here, so such a placement can show neither a building nor a cell.
        Grid = new Dictionary<int, Point>();
        Grid[1] = new Point(1308, 636, 0);
        Grid[2] = new Point(464, 1580, 0);
        Grid[3] = new Point(1630, 1586, 1);
        Grid[4] = new Point(2248, 1288, 1);
        Grid[5] = new Point(1818, 1805, 0);
        Grid[6] = new Point(1145, 1724, 0);
        Grid[7] = new Point(2666, 1249, 0);
        Grid[8] = new Point(2403, 909, 0);
        Grid[9] = new Point(2146, 2326, 0);
        Grid[10] = new Point(757, 2173, 0); 
    }

    /// <summary>
    /// Recomputes zoom limits for the new screen size while active; a running double-click zoom is
    /// stopped first so it cannot keep easing toward a target taken from the old limits.
    /// </summary>
    private void PanelManager_ScreenSizeChanged()
    {
        if (!Active)
        {
            return;
        }

        if (zoomCoroutine != null)
        {
            StopCoroutine(zoomCoroutine);
        }
        UpdateZoomLimits();
        SetZoom();

        _currentCameraPosition = CalcCameraPosition(_currentCameraPosition);
    }

    /// <summary>
    /// Resets the view to empty: forgets the city id and load counter, destroys every child object
    /// and creates fresh skin, objects and cells containers. Unity defers Destroy to the end of the
    /// frame, so the old children stay in the hierarchy until then.
    /// </summary>
    public void CleanUp()
    {
        CurrentCityId = 0;
        _requiredBuildings = -1;

        _buildingViews.Clear();

        for (int i = 0; i < transform.childCount; i++)
        {
            Destroy(transform.GetChild(i).gameObject);
        }

        _cellViews.Clear();

        _skinContainer = new GameObject("SkinContainer");
        _skinContainer.transform.parent = transform;

        _objectsContainer = new GameObject("ObjectsContainer");
        _objectsContainer.transform.parent = transform;

        _cellsContainer = new GameObject("CellsContainer");
        _cellsContainer.transform.parent = transform;
    }

    /// <summary>
    /// In building mode, cells are filtered by the building being placed; otherwise a null building
    /// goes to CanBuild. Either way occupied placements are left out.
    /// </summary>
    public void CreateGrid()
    {
        if (CoreBase.Game != null && CoreBase.Game.AllianceCityBuildingManager != null &&
            CoreBase.Game.AllianceCityBuildingManager.IsBuildingMode)
        {
            ShowZoneCells(CoreBase.Game.AllianceCityBuildingManager.Building, true);
        }
        else
        {
            ShowZoneCells(null, true);
        }
    }

    /// <summary>
    /// Does nothing in fast mode. Otherwise old cells are removed and the arguments stored before
    /// the guard check, so the callback always sees the latest values.
    /// </summary>
    public void ShowZoneCells(DictionaryInfo.Building building, bool freeOnly = true)
    {
        if (CoreBase.Game.IsFast)
        {
            return;
        }

        RemoveZoneCells();

        _showZoneCell_building = building;
        _showZoneCell_freeOnly = freeOnly;

        if (_showZoneCell)
        {
            return;
        }
        _showZoneCell = true;

        ShowZoneCellCallback();
    }

    /// <summary>
    /// Smallest camera x that CalcCameraPosition allows at the current zoom: map left edge plus
    /// half the visible width, less the converted left margin. Half the width is orthographic size
    /// times aspect ratio, e.g. 576 at 1920x1080 gives 1024.
    /// </summary>
    public float GetLeftPosition()
    {
        var cameraXSize = Vector2.zero;
        cameraXSize.y = CameraHelper.Instance.OrthographicSize;
        cameraXSize.x = cameraXSize.y * Screen.width / Screen.height;
        return -Helper.ViewportToPixel(LeftMargine) + MapViewRect.x + cameraXSize.x;
    }


    /// <summary>
    /// Largest camera y that CalcCameraPosition allows at the current orthographic size, matching
    /// the upper bound of its y clamp.
    /// </summary>
    public float GetTopPosition()
    {
        Vector2 cameraTopYSize = Vector2.zero;
        cameraTopYSize.y = CameraHelper.Instance.OrthographicSize;
        cameraTopYSize.x = cameraTopYSize.y*Screen.width/Screen.height;
        var targetTopPosition = Helper.ViewportToPixel(TopMargine + Screen.topOffset) - MapViewRect.y - cameraTopYSize.y;
        return targetTopPosition;
    }

    /// <summary>
    /// Returns null for an unknown key.
    /// </summary>
    public BuildingView GetBuildingViewByKey(string key)
    {
        return _buildingViews.ContainsKey(key) ? _buildingViews[key] : null;
    }

    /// <summary>
    /// Picks the highest-level view of the given type whose level is strictly below level; the
    /// default int.MaxValue means the highest level overall. With levels 3, 5 and 7 and level 7,
    /// the result is the level 5 view; null when none qualifies.
    /// </summary>
    public BuildingView GetBuildingViewByType(DictionaryInfo.BuildingType type, int level = int.MaxValue)
    {
        BuildingView result = null;
        foreach (var item in _buildingViews)
        {
            if (item.Value.Building.Building.Type == type && item.Value.Building.Level < level)
            {
                if (result == null || result.Building.Level < item.Value.Building.Level)
                {
                    result = item.Value;
                }
            }
        }
        return result;
    }

    /// <summary>
    /// Finds the shown cell for a random free placement of the type; returns null when no shown
    /// cell carries the chosen id.
    /// </summary>
    public CellView GetRandomCellViewOfType(DictionaryInfo.PlacementType placementType)
    {
        int placementId = this.GetRandomPlacementIdOfType(placementType);
        return GetCellViewByPlacementId(placementId);
    }

    /// <summary>
    /// Returns a random enabled placement of the given type that no city building occupies, or -1
    /// when there is no alliance city, no placement dictionary or no candidate. For Fixed
    /// placements with a building id, a placement counts only if that building is among its
    /// available buildings.
    /// </summary>
    public int GetRandomPlacementIdOfType(DictionaryInfo.PlacementType placementType, int? buidlingId = null)
    {
        var excludeIds = new List<int>();

        var city = CoreBase.Game.User.AllianceCity;
        if (city == null)
        {
            return -1;
        }

        var dictionary = CoreBase.Game.Dictionary.AllianceCityBuildingPlacements;

        if (dictionary == null || dictionary.Count == 0)
        {
            return -1;
        }

        foreach (var building in city.Buildings)
        {
            excludeIds.Add(building.Value.PlacementId);
        }

        var res = new List<int>();

        foreach (var placement in dictionary.Values)
        {
            if (placement.PlacementType == placementType && !excludeIds.Contains(placement.Id))
            {
                if (placement.Enabled)
                {
                    //generate always for tutorial
                    if (placementType == DictionaryInfo.PlacementType.Fixed && buidlingId.HasValue)
                    {
                        var buildings = CoreBase.Game.AllianceCityBuildingManager.GetAvailableBuildings(placement.Id);
                        var res1 = buildings.Find(b => b.Id == buidlingId  && buidlingId.HasValue);
                        if (res1 != null)
                            res.Add(placement.Id);
                    }
                    else
                    {
                        res.Add(placement.Id);
                    }
                }
            }
        }

        if (res.Count == 0)
        {
            return -1;
        }

        // Random.Range with int arguments excludes the upper bound, so the index is always inside
        // the list.
        var rand = UnityEngine.Random.Range(0, res.Count);
        return res[rand];
    }

    public virtual void LoadSkin()
    {
        /*
         * Для города альянса скин не устанавливается!
         */
    }

    private void Awake()
    {
        StartCoroutine(InitCoroutine());
    }

    private IEnumerator InitCoroutine()
    {
        PanelManager.Instance.PanelOpened += PanelOpenedHandler;
        PanelManager.Instance.PanelWillChange += PanelWillChangeHandler;

        // Seeds the zoom at the midpoint of the two fractions, 0.5 with the defaults. Because
        // _resetZoom starts true, the first UpdateZoomLimits replaces this with the midpoint of
        // the real limits.
        if (MinimumZoom != 0 && MaximumZoom != 0 && MaximumZoom > MinimumZoom)
        {
            currentCameraZoom = MinimumZoom + (MaximumZoom - MinimumZoom) / 2;
        }

        RestoreCameraPosition();

        yield return null;
    }

    /// <summary>
    /// Applies one building change from the manager, then rebuilds the cells and upgrade flags.
    /// Events are dropped until the map is loaded and the view active; the full building list is
    /// built by CreateBuildings once the map loads.
    /// </summary>
    private void BuildingChangedHandler(Data.AllianceCityBuildingData building, UpdateTypes updateType)
    {
        if (!_mapLoaded || !Active)
        {
            return;
        }
        switch (updateType)
        {
            case UpdateTypes.Add:
                {
                    var view = AddBuildingView(building);
                    view.Init(CoreBase.Game.User.GetCity(CurrentCityId), building);
                }
                break;
            case UpdateTypes.Update:
                {
                    // Update expects both a Grid point for the placement and an existing view
                    // under the key, since the dictionary indexers throw otherwise. The view is
                    // moved to the building's current placement before Upgrade receives the new
                    // data.
                    var pos = Grid[building.PlacementId];
                    _buildingViews[building.Key].transform.localPosition = new Vector3(pos.X, -pos.Y, 0);
                    _buildingViews[building.Key].Layer = pos.Y;
                    _buildingViews[building.Key].Upgrade(building);
                }
                break;
            case UpdateTypes.Remove:
                {
                    if (_buildingViews.ContainsKey(building.Key))
                    {
                        _buildingViews[building.Key].Destroy();
                        _buildingViews.Remove(building.Key);
                    }
                }
                break;
        }
        CreateGrid();
        CheckDependencies();
    }
	
	/// <summary>
	/// Eases the zoom toward the min or max limit and the camera toward the start position plus
	/// positionDiff, using SmoothDamp with 0.3 smoothing time, one step per frame; SetZoom clamps
	/// the position at each step. Once the zoom is approximately at the target, both values are
	/// snapped exactly.
	/// </summary>
	IEnumerator SwitchZoomCoroutine(bool toMin, Vector3 positionDiff) 
	{
        var targetPosition = CameraHelper.Instance.position + positionDiff;
        float currentZoomSpeed = 0;
        Vector3 currentScrollSpeed = new Vector3(0, 0, 0);
	    float time = 0;
        // Limits are read once here, so a later limit change does not retarget this run.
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

    /// <summary>
    /// A click first stops any animated zoom, then hit-tests colliders within ClickDelta of the
    /// world point; an interactive object in a hit's parents receives OnClick and the click ends
    /// there. Otherwise, two clicks less than 0.3 apart start an animated zoom centered on the
    /// click.
    /// </summary>
    protected override void InputControllerClickEvent(Vector3 position)
    {
        if (!Active)
        {
            return;
        }
        
        if (zoomCoroutine != null)
        {
            StopCoroutine(zoomCoroutine);
        }
        var worldPoint = Camera.main.ScreenToWorldPoint(position);
        var collider = Physics2D.OverlapCircle(worldPoint, ClickDelta);
        if (collider != null)
        {
            InteractiveMapObject interactiveMapObject = collider.GetComponentInParent<InteractiveMapObject>();
            if (interactiveMapObject != null)
            {
                interactiveMapObject.OnClick();
                return;
            }
        }

        if (Time.time - _lastClickTime < 0.3)
        {
            // Zooms in to the minimum if the zoom is above 0.8 of the maximum, otherwise out to
            // the maximum. With limits 288 and 864 the split is 691.2, so at 700 a double click
            // zooms in and at 600 it zooms out.
            zoomCoroutine = StartCoroutine(SwitchZoomCoroutine(currentCameraZoom > _maximumZoom * HIDE_OBJECT_TIMEOUT, worldPoint - CameraHelper.Instance.position));
        }
        // Recorded only for clicks that reach here, so a click on an object never counts as the
        // first half of a double click.
        _lastClickTime = Time.time;
    }

    /// <summary>
    /// delta multiplies the zoom, e.g. 500 times 1.1 gives 550 before clamping, so values above 1
    /// show more of the map.
    /// </summary>
    protected override void InputControllerZoomEvent(float delta)
    {
        if (!Active)
        {
            return;
        }

        if (zoomCoroutine != null)
        {
            StopCoroutine(zoomCoroutine);
        }
        currentCameraZoom = Mathf.Clamp(currentCameraZoom*delta, _minimumZoom, _maximumZoom);

        // Maps the zoom to 0 at the minimum and -0.8 at the maximum: with limits 288 and 864, zoom
        // 576 gives 288 / -576 * 0.8 = -0.4. The result goes to the _MipMapLevel shader float when
        // cityMaterial is set.
        float x = (currentCameraZoom - _minimumZoom)/(_minimumZoom - _maximumZoom) * HIDE_OBJECT_TIMEOUT;

        if (cityMaterial != null)
        {
            cityMaterial.SetFloat("_MipMapLevel", x);
        }

        SetZoom();
        CheckWaterfallSound();
        CheckBarracksSound();
    }

    /// <summary>
    /// Applies currentCameraZoom and re-clamps the stored position, because the clamp bounds depend
    /// on the orthographic size.
    /// </summary>
    private void SetZoom()
    {
        CameraHelper.Instance.OrthographicSize = currentCameraZoom;
        _currentCameraPosition = CalcCameraPosition(_currentCameraPosition);
        CameraHelper.Instance.SetPosition(_currentCameraPosition);
    }

    /// <summary>
    /// Pans opposite to delta, clamped to the map, after stopping any animated zoom that would
    /// otherwise keep moving the camera.
    /// </summary>
    protected override void InputControllerScrollEvent(Vector3 delta, Vector3 pixelDelta)
    {
        if (!Active)
        {
            return;
        }

        if (zoomCoroutine != null)
        {
            StopCoroutine(zoomCoroutine);
        }

        _currentCameraPosition = CalcCameraPosition(_currentCameraPosition - delta);
        CameraHelper.Instance.SetPosition(_currentCameraPosition);

        CheckWaterfallSound();
        CheckBarracksSound();
    }

    /// <summary>
    /// Returns null and creates nothing when there is no user or the placement has no Grid entry.
    /// An existing view for the key is reused, reparented under the objects container and moved; a
    /// new one gets a BuildingView component.
    /// </summary>
    private BuildingView AddBuildingView(Data.BuildingData building)
    {
        if (CoreBase.Game.User == null)
        {
            return null;
        }
        if (!Grid.ContainsKey(building.PlacementId))
        {
            CoreBase.LogError("Grid doesn't contain placement id={0}", building.PlacementId);
            return null;
        }
        GameObject gObj;
        BuildingView view;
        if (!_buildingViews.ContainsKey(building.Key))
        {
            gObj = new GameObject("Building_" +building.Id);
            view = gObj.AddComponent<BuildingView>();
            _buildingViews.Add(building.Key, view);
        }
        else
        {
            view = _buildingViews[building.Key];
            gObj = view.gameObject;
        }
        
        // Parent is set before localPosition, so the Grid point is applied in the container's
        // space.
        gObj.transform.parent = _objectsContainer.transform;
        var pos = Grid[building.PlacementId];
        view.Layer = pos.Y;
        gObj.transform.localPosition = new Vector3(pos.X, -pos.Y, 0);

        return view;
    }

    /// <summary>
    /// Clears the view when the game stops, except in fast mode.
    /// </summary>
    protected virtual void GameStoppedHandler()
    {
        if (CoreBase.Game.IsFast) {return;}
        CleanUp();
    }

    /// <summary>
    /// When a panel opens over the scene, city objects are hidden and the camera disabled after
    /// HIDE_OBJECT_TIMEOUT, unless PanelWillChangeHandler reports the scene visible again first.
    /// Nothing happens if the scene is still visible with this view current.
    /// </summary>
    private void PanelOpenedHandler(DynamicControl v)
    {
        if (!Active)
        {
            return;
        }

		if (PanelManager.Instance.IsSceneVisible && ViewSwitcher.Instance.CurrentView == this) {
			return;
		}

		_UIWindowWasClosed = false;

		// The wait is named with IncreaseFrameTimeWaiter so PanelWillChangeHandler can cancel it;
		// the _UIWindowWasClosed check covers a callback that runs anyway.
		Helper.Wait(HIDE_OBJECT_TIMEOUT, () =>
		{
            if (_UIWindowWasClosed)
            {
                return;
            }

            ToggleCityObjects(false);
            CameraHelper.Instance.TargetCamera.enabled = false;
         }, IncreaseFrameTimeWaiter);
    }

    /// <summary>
    /// Reacts only when the scene is about to be visible with this view current; it cancels the
    /// pending hide and restores the objects and the camera.
    /// </summary>
    private void PanelWillChangeHandler(bool isSceneWillVisible)
    {
        if (!isSceneWillVisible || ViewSwitcher.Instance.CurrentView != this)
        {
            return;
        }

        _UIWindowWasClosed = true;

        Helper.StopWait(IncreaseFrameTimeWaiter);
        ToggleCityObjects(true);
        CameraHelper.Instance.TargetCamera.enabled = true;
    }

    void ToggleCityObjects(bool visible)
    {
        ToggleSkins(visible);
        ToggleBuildings(visible);
    }

    /// <summary>
    /// Finds the skin container by name among direct children, not through _skinContainer.
    /// </summary>
    private void ToggleSkins(bool visible)
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            var child = transform.GetChild(i);
            if (child.name == "SkinContainer")
            {
                child.gameObject.SetActive(visible);
            }
        }
    }

    /// <summary>
    /// Besides animations, each building's first child is shown or hidden; views without children
    /// are skipped.
    /// </summary>
    private void ToggleBuildings(bool visible)
    {
        foreach (var buildingView in _buildingViews)
        {
            buildingView.Value.ToggleAnimations(visible);
            Transform trans = buildingView.Value.gameObject.transform;
            if (trans.childCount == 0) continue;
            Transform childTrans = trans.GetChild(0);
            if (!childTrans) continue;
            childTrans.gameObject.SetActive(visible);
            
        }
    }

    /// <summary>
    /// Builds views for every building in the city and counts those still loading. In normal mode,
    /// a view not loaded right after Init keeps its BuildingLoaded subscription and is counted down
    /// in BuildingLoadedHandler. Views already loaded, and views that AddBuildingView rejects, are
    /// counted down at once. For example, three buildings with one loaded immediately leave the
    /// counter at 2 until two load events arrive.
    /// </summary>
    private void CreateBuildings(AllianceCity city)
    {
        CreateGrid();
        if (CoreBase.Game.IsFast)
        {
            // In fast mode each building goes through BuildingChangedHandler, as Update when a
            // view already exists for its key and as Add otherwise.
            _requiredBuildings = city.Buildings.Count;
            foreach (var cityBuildings in city.Buildings)
            {
                // In fast mode no load events are awaited, so the counter is counted down right
                // away on this path.
                BuildingChangedHandler(cityBuildings.Value, _buildingViews.ContainsKey(cityBuildings.Value.Key) ? UpdateTypes.Update : UpdateTypes.Add);
                _requiredBuildings--;
            }
        }
        else
        {
            _requiredBuildings = city.Buildings.Count;
            CoreBase.LogWarning("CreateBuildings: requiredBuildings={0}", _requiredBuildings);
            foreach (var building in city.Buildings)
            {
                var view = AddBuildingView(building.Value);
                if (view != null)
                {
                    view.BuildingLoaded += BuildingLoadedHandler;
                    view.Init(CoreBase.Game.User.GetCity(CurrentCityId), building.Value);
                    if (!view.IsLoaded)
                        continue;
                    else
                    {
                        _requiredBuildings--;
                        view.BuildingLoaded -= BuildingLoadedHandler;
                    }
                }
                else
                {
                    _requiredBuildings--;
                }
             }
        }
        // UpdateLoadingState fires at once when nothing is left to load, which includes a city
        // with no buildings.
        CheckDependencies();
        RestoreCameraPosition();
        UpdateLoadingState();
    }

    /// <summary>
    /// Unsubscribes first, so each view counts down only once.
    /// </summary>
    private void BuildingLoadedHandler(BuildingView view)
    {
        view.BuildingLoaded -= BuildingLoadedHandler;
        _requiredBuildings--;
        UpdateLoadingState();
    }

    /// <summary>
    /// Fires the loaded state only when the counter is exactly 0, then sets it to -1, so later
    /// calls do nothing until CreateBuildings starts a new count.
    /// </summary>
    protected virtual void UpdateLoadingState()
    {
        if (_requiredBuildings != 0)
        {
            return;
        }
        _requiredBuildings = -1;

        FireCityLoaded();
    }

    protected void FireCityLoaded()
    {
		Ngui.gui.LoadScreenPanel.Visible = false;
    }

    /// <summary>
    /// Switches the view on or off; calling it with the current state does nothing. Both paths
    /// first stop running zoom and tutorial camera animations. On activation the city must be
    /// approved and not destroyed, or the switcher is sent to the City view. Otherwise events are
    /// subscribed, the map load starts and the coroutine waits for _mapLoaded. On deactivation
    /// events are dropped, building views destroyed and map sprites released.
    /// </summary>
    public override IEnumerator ChangeActiveState(bool activate)
    {
        if (Active == activate)
        {
            yield break;
        }

        gameObject.SetActive(activate);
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
        if (LightObject && LightObject.gameObject)
        {
            LightObject.gameObject.SetActive(activate);
        }
        ToggleCityObjects(activate);
        // Matches the visibility state, so after activation a pending delayed hide is ignored.
        _UIWindowWasClosed = activate;

        if (activate)
        {
            if (CoreBase.Game.User.AllianceCity.Status != AllianceCityStatus.Approved
                    || CoreBase.Game.User.AllianceCity.Destroyed)
            {
                ViewSwitcher.Instance.SetCurrentView(GUILocationType.City, true, false);

                yield break;
            }

            // Subscribing before InitCity means building changes raised after the map load are
            // received.
            Subscribe();
            InitCity();
            for (int i = 0; i < _cellViews.Count; i++)
            {
                _cellViews[i].SetActive(true);
            }
            if (_objectsContainer != null)
            {
                _objectsContainer.SetActive(true);
            }

            RestoreCameraPosition();

            //UpPanel
            Ngui.gui.UpPanel.InitAllianceCityRateBlock();

            // InitCity loads asynchronously, and the caller of this coroutine is held until
            // OnCityMapLoaded sets _mapLoaded.
            while (!_mapLoaded)
            {
                yield return null;
            }
        }
        else
        {
            Unsubscribe();
            for (int i = 0; i < _cellViews.Count; i++)
            {
                _cellViews[i].SetActive(false);
            }
            foreach (var building in _buildingViews)
            {
                // Building GameObjects are destroyed here, so the next activation creates new
                // views through CreateBuildings.
                DestroyObject(building.Value.gameObject);
            }
            _buildingViews.Clear();
            if (_objectsContainer != null)
            {
                _objectsContainer.SetActive(false);
            }
            UnloadMapSprites();
        }
    }

    protected override void Subscribe()
    {
        base.Subscribe();
        CoreBase.Game.AllianceCityBuildingManager.BuildingChanged += BuildingChangedHandler;
    }

    protected override void Unsubscribe()
    {
        base.Unsubscribe();
        CoreBase.Game.AllianceCityBuildingManager.BuildingChanged -= BuildingChangedHandler;
    }

    /// <summary>
    /// Clears the previous content and starts loading the map. If the city's Center is still null
    /// after loading, the switcher goes back to the City view instead of building the map.
    /// </summary>
    private void InitCity()
    {
        CleanUp();
        var city = CoreBase.Game.User.AllianceCity;
        _mapLoaded = false;
        city.LoadCityMap(() =>
                            {
                                if (CoreBase.Game.User.AllianceCity.Center != null)
                                {
                                    OnCityMapLoaded(CoreBase.Game.User.AllianceCity);
                                }
                                else
                                {
                                    ViewSwitcher.Instance.SetCurrentView(GUILocationType.City, true, false);
                                }
                            });
    }
    
    /// <summary>
    /// Order matters: the skin root needs _skinContainer from CleanUp, the map tiles and effects
    /// hang under the skin root, and _mapLoaded is set before CreateBuildings so
    /// BuildingChangedHandler, used on the fast path, does not drop the buildings.
    /// </summary>
    private void OnCityMapLoaded(AllianceCity city)
    {
        _citySkinMaterial = new GameObject("CitySkinMaterial_0");
        _citySkinMaterial.transform.parent = _skinContainer.transform;
        _citySkinMaterial.transform.localPosition = new Vector3(0, 0, 1);

        CreateCityMap(city);
        
        RestoreCameraPosition();

        SoundManager.Instance.PlayMusicByName(SoundManager.Instance.GetAllianceCityMusicName());

        _mapLoaded = true;
        CreateBuildings(city);
    }

    /// <summary>
    /// Effects are optional; without the pooled resource only the map tiles are built. The renderer
    /// list is recreated on each load before the four tiles are added.
    /// </summary>
    private void CreateCityMap(AllianceCity city)
    {
        GameObject cityEffectsResource = PoolManager.Instance.GetResource<GameObject>("Effects/CityEffects/CityClanEffects");
        if (cityEffectsResource)
		{
            cityEffects = Instantiate (cityEffectsResource);
        }

		if (cityEffects)
		{
			SetupCityEffects ();
		}
        _mapSpriteRenderers = new List<SpriteRenderer>();
        CreateMapSprites();
		AssignSprites (city);
    }

	/// <summary>
	/// Parents the effects under the skin root, finds the Fires child and applies the current
	/// effects setting.
	/// </summary>
	protected virtual void SetupCityEffects()
	{
        cityEffects.transform.parent = _citySkinMaterial.transform;
        cityFires = cityEffects.transform.Find("Fires");
		ToggleEffects ();
		if (cityFires)
		{
			foreach (Renderer fireRenderer in cityFires.GetComponentsInChildren<Renderer>(true))
			{
				// Puts fire materials one render queue step after the map tile material at 2000,
				// so they render after the map. sharedMaterial is the material shared by every
				// renderer that uses it, so the change applies to all of them.
				fireRenderer.sharedMaterial.renderQueue = 2000 + 1;
			}
		}
	}

    /// <summary>
    /// Builds four tiles that share one material created on first use. Each position is set before
    /// parenting, and Transform.parent keeps the world position, so these offsets are world
    /// coordinates. With the bottom-left pivot from AssignSprites they form two 2048-wide columns:
    /// the upper row spans y -2048 to 0 and the lower row -3301 to -2048, matching MapViewRect. A
    /// sortingOrder of -1 puts the tiles behind sprites at the default order.
    /// </summary>
    protected void CreateMapSprites()
    {
        if (_mapPartMaterial == null)
        {
            _mapPartMaterial = new Material(Shader.Find("Custom/Default city shader"));
            _mapPartMaterial.renderQueue = 2000;
        }

        GameObject maskPart0 = new GameObject("Map part");
        SpriteRenderer maskSpriteRenderer0 = maskPart0.AddComponent<SpriteRenderer>();
        maskSpriteRenderer0.GetComponent<Renderer>().sharedMaterial = _mapPartMaterial;

        maskSpriteRenderer0.sortingOrder = -1;
        maskSpriteRenderer0.transform.localPosition = new Vector3(0, -2048, 0);
        
        maskSpriteRenderer0.transform.parent = _citySkinMaterial.transform;
        _mapSpriteRenderers.Add(maskSpriteRenderer0);

        GameObject maskPart1 = new GameObject("Map part");
        SpriteRenderer maskSpriteRenderer1 = maskPart1.AddComponent<SpriteRenderer>();
        maskSpriteRenderer1.GetComponent<Renderer>().sharedMaterial = _mapPartMaterial;

        maskSpriteRenderer1.sortingOrder = -1;
        maskSpriteRenderer1.transform.localPosition = new Vector3(2048, -2048, 0);
        
        maskSpriteRenderer1.transform.parent = _citySkinMaterial.transform;
        _mapSpriteRenderers.Add(maskSpriteRenderer1);

        GameObject maskPart2 = new GameObject("Map part");
        SpriteRenderer maskSpriteRenderer2 = maskPart2.AddComponent<SpriteRenderer>();
        maskSpriteRenderer2.GetComponent<Renderer>().sharedMaterial = _mapPartMaterial;

        maskSpriteRenderer2.sortingOrder = -1;
        maskSpriteRenderer2.transform.localPosition = new Vector3(0, -3301, 0);
        
        maskSpriteRenderer2.transform.parent = _citySkinMaterial.transform;
        _mapSpriteRenderers.Add(maskSpriteRenderer2);

        GameObject maskPart3 = new GameObject("Map part");
        SpriteRenderer maskSpriteRenderer3 = maskPart3.AddComponent<SpriteRenderer>();
        maskSpriteRenderer3.GetComponent<Renderer>().sharedMaterial = _mapPartMaterial;

        maskSpriteRenderer3.sortingOrder = -1;
        maskSpriteRenderer3.transform.localPosition = new Vector3(2048, -3301, 0);
        
        maskSpriteRenderer3.transform.parent = _citySkinMaterial.transform;
        _mapSpriteRenderers.Add(maskSpriteRenderer3);
    }

    /// <summary>
    /// Part i goes to renderer i, so MapParts must not have more entries than the four renderers.
    /// Parts 0 and 1 use the whole 2048 square. Parts 2 and 3 use the 1253 rows starting at y 795
    /// (2048 - 1253), which are the top of the texture because sprite rects count from the bottom.
    /// A bottom-left pivot and one pixel per unit make texture pixels equal world units.
    /// </summary>
    protected void AssignSprites(AllianceCity city)
    {
        if (_mapSpriteRenderers == null)
        {
            return;
        }

        for (int i = 0; i < city.MapParts.Count; i++)
        {
            SpriteRenderer spriteRenderer = _mapSpriteRenderers[i];
            if (!spriteRenderer)
            {
                continue;
            }
            
            int partSize = i < 2 ? 2048 : SECOND_PART_HEIGHT;

            int partOffset = i < 2 ? 0 : 2048 - 1253;

            spriteRenderer.sprite = Sprite.Create(city.MapParts[i],
                new Rect(0, partOffset, 2048, partSize),
                default(Vector2),
                1f);
        }
    }

    /// <summary>
    /// Creates one cell per placement in LevelPlacements that has a Grid point and a dictionary
    /// entry and whose CanBuild accepts the stored building; in free-only mode, placements occupied
    /// by a city building are also skipped. Each cell is named from the id and the placement type
    /// string, and is tagged with the id, the city id and the alliance flag that
    /// GetCellViewByPlacementId searches by.
    /// </summary>
    private void ShowZoneCellCallback()
    {
        var city = CoreBase.Game.User.AllianceCity;

        _showZoneCell = false;
        List<int> id = new List<int> ();

        if (_showZoneCell_freeOnly)
        {
            foreach (KeyValuePair<string, Data.AllianceCityBuildingData> b in city.Buildings)
            {
                id.Add(b.Value.PlacementId);
            }
        }
        
        GameObject cellViewResource = PoolManager.Instance.GetResource<GameObject> ("ViewPrefabs/CellView/CellView");
        // One builder is cleared and reused for every cell name.
        StringBuilder sb = new StringBuilder();
        foreach (int itemId in LevelPlacements)
        {
            if (_showZoneCell_freeOnly && id.Contains(itemId))
            {
                continue;
            }
            if (!Grid.ContainsKey(itemId))
            {
                continue;
            }

            if (!CoreBase.Game.Dictionary.AllianceCityBuildingPlacements.ContainsKey(itemId))
            {
                continue;
            }
            var p = CoreBase.Game.Dictionary.AllianceCityBuildingPlacements[itemId];
            if (!p.CanBuild(_showZoneCell_building))
            {
                continue;
            }

            GameObject cellView = Instantiate(cellViewResource);
            _cellViews.Add(cellView);
            sb.Remove(0, sb.Length);
            sb.Append(itemId.ToString());
            sb.Append("_");
            sb.Append(p.PlacementTypeString);
            cellView.name = sb.ToString();
            
            cellView.transform.parent = _cellsContainer.transform;
            // Uses the same point transform as buildings, with z -2 so cells sit at a different
            // depth from the buildings at z 0.
            cellView.transform.localPosition = new Vector3(Grid[itemId].X, -Grid[itemId].Y, -2f);

            var comp = cellView.GetComponent<CellView>();
            if (comp != null)
            {
                comp.PlacementId = itemId;
                comp.CityId = CurrentCityId;
                comp.AllianceCityCell = true;
            }
        }
    }

    /// <summary>
    /// Destroying the container takes its cells with it; a fresh empty container replaces it at
    /// once, so later cells and lookups have a parent.
    /// </summary>
    public void RemoveZoneCells()
    {
        Destroy(_cellsContainer);
        _cellViews.Clear();
        _cellsContainer = new GameObject("CellsContainer");
        _cellsContainer.transform.parent = transform;
    }
    
    /// <summary>
    /// Marks each building that has a view as upgradable only when GetUpgradeProblems returns a
    /// condition with no requirements; a null condition counts as not upgradable.
    /// </summary>
    private void CheckDependencies()
    {
        AllianceCity city = CoreBase.Game.User.AllianceCity;
        foreach (var building in city.Buildings)
        {
            Data.AllianceCityBuildingData buildingData = building.Value;
            if (!_buildingViews.ContainsKey(buildingData.Key))
            {
                continue;
            }

            DictionaryInfo.Condition cond = DataHelper.GetUpgradeProblems(buildingData);

            bool isUpgradeAvalible = cond != null && (cond.Requirements.Count == 0);

            _buildingViews[building.Key].SetCanUpgrade(isUpgradeAvalible);
        }
    }

    /// <summary>
    /// Resets the camera to orthographic with angle 0 and the current zoom, centered on a fixed
    /// start point clamped to the map. In fast mode this happens only while switching to the
    /// alliance city view. It also needs an input controller and a ready game with a user. Limits
    /// are recomputed first because the clamp depends on them.
    /// </summary>
    private void RestoreCameraPosition()
    {
        if (CoreBase.Game != null && CoreBase.Game.IsFast)
        {
            if (!ViewSwitcher.Instance.IsSwitching || (ViewSwitcher.Instance.CurrentViewType != GUILocationType.AllianceCity))
            {
                return;
            }
        }

        if (!_inputController)
        {
            return;
        }

        if (CoreBase.Game == null)
        {
            return;  
        }

        if (!CoreBase.Game.IsReady || CoreBase.Game.User == null)
        {
            return;
        }

        InitMapViewRect();
        UpdateZoomLimits();

        CameraHelper.Instance.SetAngle(0); 
        CameraHelper.Instance.CameraDistance = 4000;
        CameraHelper.Instance.SetOrthographic(true, 4000);
        CameraHelper.Instance.OrthographicSize = currentCameraZoom;

        _currentCameraPosition = CalcCameraPosition(new Vector2(1810, -1500));

        CameraHelper.Instance.SetPosition(_currentCameraPosition);
    }

    /// <summary>
    /// 4096 by 3301 covers two 2048 tile columns and a stack that is 2048 plus 1253 tall.
    /// </summary>
    protected virtual void InitMapViewRect()
    {
        MapViewRect = new Rect(0, 0, 4096, 3301);
    }

    /// <summary>
    /// Derives zoom limits from screen and panel sizes. Example at 1920x1080 with panel heights of
    /// 100 each and scale 1: visible height 880, ratio about 1.227, fakeMax = min(1.227*3301/2 ≈
    /// 2025, 1080/1920*4096/2 = 1152) = 1152. With default fractions the max is 864 and the min
    /// 288, and the first call sets the zoom to 576.
    /// </summary>
    private void UpdateZoomLimits()
    {
        LeftMargine = 0f;
        TopMargine = PanelManager.Instance.UpPanelHeight*PanelManager.Instance.Scale;
        RightMargine = 0f;
        BottomMargine = PanelManager.Instance.BottomPanelHeight*PanelManager.Instance.Scale;

        float visiblePixelHeight = Screen.height - (PanelManager.Instance.UpPanelHeight + PanelManager.Instance.BottomPanelHeight)*PanelManager.Instance.Scale;
        float screenRatio = Screen.height/visiblePixelHeight;

        // fakeMax is the smaller of two sizes: the one at which the area between the panels shows
        // the whole map height, and the one at which the screen width shows the whole map width.
        float fakeMax = Mathf.Min(screenRatio*MapViewRect.height/2, (float)Screen.height/Screen.width*MapViewRect.width/2);

        _maximumZoom = MaximumZoom*fakeMax;
        _fakeMaxZoom = fakeMax;
        _minimumZoom = MinimumZoom*fakeMax;
        _fakeMinZoom = 0.1f*fakeMax;

        float maxHeight = (MapViewRect.width)/2;
        float maxSizeDependOnShadow = fakeMax;
        //maxSize can't be more then texture height or screen visible size
        _maximumZoom = Mathf.Max(Mathf.Min(new[] {_maximumZoom, maxHeight, maxSizeDependOnShadow}), 1f);
        // Min is capped at max and both are at least 1, so the clamp below always has a valid
        // range.
        _minimumZoom = Mathf.Max(Mathf.Min(_minimumZoom, _maximumZoom), 1f);
        if (_resetZoom)
        {
            _resetZoom = false;
            currentCameraZoom = (_maximumZoom - _minimumZoom)/2 + _minimumZoom;
        }
        currentCameraZoom = Mathf.Clamp(currentCameraZoom, _minimumZoom, _maximumZoom);
        CameraHelper.Instance.OrthographicSize = currentCameraZoom;
    }

    /// <summary>
    /// Pans to the first free placement, in dictionary enumeration order, whose CanBuild accepts
    /// the building, and returns false when there is none. True is returned even when that
    /// placement has no Grid point and the camera does not move.
    /// </summary>
    public bool ShowPlacement(DictionaryInfo.Building building)
    {
        var excludeIds = new List<int>();

        var city = CoreBase.Game.User.AllianceCity;

        foreach (var b in city.Buildings)
        {
            excludeIds.Add(b.Value.PlacementId);
        }

        foreach (var placement in CoreBase.Game.Dictionary.AllianceCityBuildingPlacements)
        {
            if (excludeIds.Contains(placement.Key))
            {
                continue;
            }

            if (!placement.Value.CanBuild(building))
            {
                continue;
            }

            ShowPlacement(placement.Key);
            return true;
        }

        return false;
    }

    /// <summary>
    /// Starts the tutorial camera move to a placement, replacing any run in progress. Returns false
    /// when there is no input controller or no Grid point; callback is then not invoked.
    /// </summary>
    public bool TutorialShowPlacement(int placementId, Action callback)
    {
        if (_tutorialShowPlacementCoroutine != null)
        {
            StopCoroutine(_tutorialShowPlacementCoroutine);
        }

        if (!_inputController)
        {
            return false;
        }

        if (!Grid.ContainsKey(placementId))
        {
            return false;
        }

        Point position = Grid[placementId];

        Vector2 targetPosition = new Vector2(position.X, -position.Y);

        _tutorialShowPlacementCoroutine = StartCoroutine(TutorialShowPlacementCoroutine(targetPosition, callback));
        return true;
    }

    /// <summary>
    /// If the camera is not exactly at the target, it first eases out until the zoom reaches 98
    /// percent of the maximum. It then eases in to within 1 percent of the minimum while moving
    /// toward the target, snaps to the clamped target, waits for the end of the frame and invokes
    /// callback. The thresholds end loops whose targets SmoothDamp would only approach.
    /// </summary>
    IEnumerator TutorialShowPlacementCoroutine(Vector3 targetPosition, Action callback)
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
            while (currentCameraZoom < _maximumZoom*0.98f)
            {
                yield return null;

                currentCameraZoom = Mathf.SmoothDamp(currentCameraZoom, _maximumZoom, ref currentZoomSpeed, 0.3f);

                SetZoom();
            }
        }

        currentZoomSpeed = 0;
        Vector3 currentMoveSpeed = Vector3.zero;

        positionDiff = targetPosition - CameraHelper.Instance.position;
        while (currentCameraZoom > _minimumZoom*1.01f)
        {
            yield return null;

            currentCameraZoom = Mathf.SmoothDamp(currentCameraZoom, _minimumZoom, ref currentZoomSpeed, 0.3f);
            _currentCameraPosition = Vector3.SmoothDamp(_currentCameraPosition, targetPosition, ref currentMoveSpeed, 0.3f);

            SetZoom();
        }

        _currentCameraPosition = CalcCameraPosition(targetPosition);
        SetZoom();

        // Cleared before the final wait, so a new TutorialShowPlacement call no longer stops this
        // run.
        _tutorialShowPlacementCoroutine = null;
        yield return new WaitForEndOfFrame();
        if (callback != null)
        {
            callback();
        }
    }

    /// <summary>
    /// Jumps the camera to a placement without animation; unknown ids and a missing input
    /// controller are ignored.
    /// </summary>
    public void ShowPlacement(int placementId)
    {
        if (!_inputController)
        {
            return;
        }

        Point position;
		if (!Grid.TryGetValue(placementId, out position))
        {
            return;
        }

        _currentCameraPosition = CalcCameraPosition(new Vector2(position.X, -position.Y));
        CameraHelper.Instance.SetPosition(_currentCameraPosition);
    }

    /// <summary>
    /// Clamps a camera center so the visible area stays inside MapViewRect widened by the converted
    /// panel margins, with y running downward as negative values. With map x 0, width 4096 and
    /// half-width 1024, x is held between 1024 and 3072 before the margin terms.
    /// </summary>
    private Vector2 CalcCameraPosition(Vector2 vector2)
    {
        Vector2 cameraXSize = Vector2.zero;
        cameraXSize.y = CameraHelper.Instance.OrthographicSize;
        cameraXSize.x = cameraXSize.y*Screen.width/Screen.height;

        Vector3 v3 = vector2;
        v3.x = Mathf.Clamp(v3.x, -Helper.ViewportToPixel(LeftMargine) + MapViewRect.x + cameraXSize.x, Helper.ViewportToPixel(RightMargine) + MapViewRect.x + MapViewRect.width - cameraXSize.x);
        v3.y = Mathf.Clamp(v3.y, -Helper.ViewportToPixel(BottomMargine + Screen.bottomOffset) - MapViewRect.y - MapViewRect.height + cameraXSize.y, Helper.ViewportToPixel(TopMargine + Screen.topOffset) - MapViewRect.y - cameraXSize.y);
        return v3;
    }

    /// <summary>
    /// Drops the sprite references from the map tiles; the renderers themselves stay.
    /// </summary>
    protected virtual void UnloadMapSprites()
    {
        if (_mapSpriteRenderers == null) {return;}
        for (int i = 0; i < _mapSpriteRenderers.Count; i++)
		{
			SpriteRenderer renderer = _mapSpriteRenderers [i];
			if (!renderer) {continue;}
			renderer.sprite = null;
		}
    }

    /// <summary>
    /// Empty hooks called after zoom and pan; subclasses may override them.
    /// </summary>
    protected virtual void CheckWaterfallSound()
    {
    }

    protected virtual void CheckBarracksSound()
    {
    }

    /// <summary>
    /// Searches the cells currently under _cellsContainer and returns the first with the id, or
    /// null.
    /// </summary>
    CellView GetCellViewByPlacementId(int placementId)
    {
        CellView[] cellViews = _cellsContainer.GetComponentsInChildren<CellView>();
        foreach (CellView cellView in cellViews)
        {
            if (cellView.PlacementId == placementId)
            {
                return cellView;
            }
        }
        return null;
    }
}
