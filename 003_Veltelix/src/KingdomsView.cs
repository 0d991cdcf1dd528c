/*
 * Draws the kingdoms map as an orthographic scene. On activation it loads map tiles and wonder
 * icons, measures the kingdoms' world bounds, lays background tiles with border pieces, creates
 * one info object per kingdom and centres the camera on the user's kingdom. Scroll, zoom and
 * double-click input from MapView change currentCameraPosition and currentCameraZoom, which
 * CalcCameraPosition keeps inside MinimumPosition and MaximumPosition before CameraHelper is moved
 * and PositionChanged may fire. Grid points become world positions through
 * CalculateKingdomPositionData and CalculateKingdomPosition. The competition arrow uses the same
 * mapping plus the kingdom texture offset.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Data;
using Braredex.Vikings.Server.API.Dictionary;

public partial class KingdomsView : MapView
{
    #region Serialized Fields
    
    /// <summary>
    /// Bounds for the camera's orthographic size; a smaller size shows less of the map, so
    /// MinimumZoom is the closest view.
    /// </summary>
    public float MinimumZoom;
    public float MaximumZoom;

    public GameObject KingdomsInfoPrefab;
    public GameObject KingdomsBackPrefab;
    public GameObject CompetitionsArrowEffectPrefab;

    /// <summary>
    /// Indexed by the SPRITE_ constants; when LoadMapFromCDN is set, slots 4 to 8 are replaced by
    /// downloaded textures.
    /// </summary>
    public List<Sprite> BackSprites = new List<Sprite>();
    #endregion
    
    public delegate void PositionChangedDelegate(Vector3 position);
    /// <summary>
    /// Raised from CheckPositionChanged after the camera moves more than 0.05 on x or y.
    /// </summary>
    public event PositionChangedDelegate PositionChanged;
    public static KingdomsView Instance
    {
        get;
        private set;
    }
    public float CurrentCameraZoom
    {
        get
        {
            return currentCameraZoom;
        }
    }

    /// <summary>
    /// True while the zoom is in the lower half of its range; set by SetZoom and cleared by
    /// RestoreCameraPosition.
    /// </summary>
    public bool AdditionalInfovisible;

    #region Private fields
    /// <summary>
    /// Static world bounds: first the extremes of all kingdom positions, then widened by
    /// CreateSprites to the outer tile edges plus 0.125.
    /// </summary>
    private static Vector3 MinimumPosition = Vector3.zero;
    private static Vector3 MaximumPosition = Vector3.zero;

    private float currentCameraZoom;

    /// <summary>
    /// Static, so it outlasts deactivation; RestoreCameraPosition replaces it when a current city
    /// exists.
    /// </summary>
    private static Vector3 currentCameraPosition = Vector3.zero;
    /// <summary>
    /// Holds both the background sprites and the kingdom info objects; CreateKingdoms removes only
    /// the info objects and dead entries.
    /// </summary>
    private readonly List<GameObject> _childs = new List<GameObject>();

    private KingdomsCompetitionArrowEffect _arrowEffect;

    private static Vector3 previousCameraPosition = Vector3.zero;
    private float _lastClickTime;
    private Coroutine zoomCoroutine;
    /// <summary>
    /// Distance from a kingdom object to its texture, overwritten for each created kingdom so the
    /// last one counts; added to both arrow ends.
    /// </summary>
    private Vector3 _textureOffset = Vector3.zero;
    #endregion

    #region Unity events
    public void Awake()
    {
        Instance = this;

        // Starts halfway between the bounds: with 2 and 10 that is 6.
        currentCameraZoom = MinimumZoom + (MaximumZoom - MinimumZoom) / 2;
    }
    #endregion

    public bool LoadMapFromCDN;
    /// <summary>
    /// Side pieces come in two variants placed alternately, 4 to 7 are corners and 8 is the main
    /// tile.
    /// </summary>
    public const int SPRITE_LEFT = 0;
    public const int SPRITE_LEFT_2 = 9;

    public const int SPRITE_RIGHT = 1;
    public const int SPRITE_RIGHT_2 = 10;

    public const int SPRITE_BOTTOM = 2;
    public const int SPRITE_BOTTOM_2 = 11;

    public const int SPRITE_TOP = 3;
    public const int SPRITE_TOP_2 = 12;

    public const int SPRITE_TOP_RIGHT = 4;
    public const int SPRITE_TOP_LEFT = 5;
    public const int SPRITE_BOTTOM_LEFT = 6;
    public const int SPRITE_BOTTOM_RIGHT = 7;

    public const int SPRITE_MAIN_BACK = 8;
    public override bool HideClouds
    {
        get { return false; }
    }

    private IEnumerator SwitchZoomCoroutine(bool toMin, Vector3 positionDiff)
    {
        // Current camera position plus the offset to the clicked point, so the view centres on
        // that point.
        Vector3 targetPosition = CameraHelper.Instance.position + positionDiff;

        float currentZoomSpeed = 0f;
        Vector3 currentScrollSpeed = new Vector3(0f, 0f, 0f);
        float time = 0f;

        float targetZoom = toMin ? this.MinimumZoom : this.MaximumZoom;
        // SmoothDamp with a 0.3 s smooth time steps once per frame; SetZoom reclamps the position
        // each step, so a target outside the bounds stops at the edge.
        while (!Mathf.Approximately(this.currentCameraZoom, targetZoom))
        {
            yield return null;

            this.currentCameraZoom = Mathf.SmoothDamp(currentCameraZoom, targetZoom, ref currentZoomSpeed, 0.3f);
            currentCameraPosition = Vector3.SmoothDamp(currentCameraPosition, targetPosition, ref currentScrollSpeed, 0.3f);
            
            SetZoom();
            
            time += Time.deltaTime;
        }

        // Snaps to the exact values at the end because Approximately can stop a little short.
        this.currentCameraZoom = targetZoom;
        currentCameraPosition = targetPosition;

        SetZoom();
    }

    protected override void InputControllerClickEvent(Vector3 position)
    {
        if(!Active)
        {
            return;
        }

        // Any click cancels a running zoom animation.
        if(zoomCoroutine != null)
        {
            StopCoroutine(zoomCoroutine);
        }

        InteractiveMapObject obj = null;

        Vector3 worldPos = Camera.main.ScreenToWorldPoint(position);
        // A zero-radius overlap test at the touched point. An InteractiveMapObject hit handles the
        // click, and the double-click time is then left unchanged.
        var collider = Physics2D.OverlapCircle(worldPos, float.Epsilon);
        if (collider != null)
        {
            obj = collider.GetComponentInParent<InteractiveMapObject>();
            if (obj != null)
            {
                obj.OnClick();
                return;
            }
        }

        // Two clicks within 0.3 s toggle the zoom: above 80% of MaximumZoom it animates to
        // MinimumZoom, otherwise to MaximumZoom. With a maximum of 10, zoom 9 goes to the minimum
        // and zoom 7 to the maximum.
        if ((Time.time - this._lastClickTime) < 0.3)
        {
            zoomCoroutine = StartCoroutine(SwitchZoomCoroutine(this.currentCameraZoom > this.MaximumZoom * 0.8f,
                worldPos - CameraHelper.Instance.position));
        }

        this._lastClickTime = Time.time;
    }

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

        // delta is a factor: zoom 4 with delta 1.1 gives 4.4, then clamped to the bounds.
        this.currentCameraZoom = Mathf.Clamp(this.currentCameraZoom * delta, this.MinimumZoom, this.MaximumZoom);
        
        SetZoom();
    }

    /// <summary>
    /// Every zoom change passes through here because the visible area, and so the allowed camera
    /// range, depends on the zoom.
    /// </summary>
    private void SetZoom()
    {
        // With bounds 2 and 10 the threshold is 4 above the minimum: zoom 5 gives true, zoom 7
        // false.
        this.AdditionalInfovisible = this.currentCameraZoom - this.MinimumZoom < (this.MaximumZoom - this.MinimumZoom) / 2;

        CameraHelper.Instance.OrthographicSize = this.currentCameraZoom;
        currentCameraPosition = this.CalcCameraPosition(currentCameraPosition);

        this.UpdateCameraPosition();
    }

    /// <summary>
    /// Clamps each axis so the view stays inside the bounds. The half-height is the zoom and the
    /// half-width is zoom times aspect. Safe-area pixels become world units through the full view
    /// height of 2 × zoom. At zoom 2 on 1920×1080, x lies in [Min.x + 3.56, Max.x − 3.56], and a 54
    /// px top offset raises the upper y bound by 0.2. The z bounds are all zero, so z becomes 0.
    /// </summary>
    private Vector3 CalcCameraPosition(Vector3 currentCameraPosition)
    {
        var width = Screen.nativeWidth;
        var height = Screen.nativeHeight;

        var cameraWidth = this.currentCameraZoom * (width / (float)height);

        var cameraSize = new Vector3(cameraWidth, this.currentCameraZoom);

        var topOffset = new Vector3(0, (float) Screen.topOffset / height * this.currentCameraZoom * 2);
        var bottomOffset = new Vector3(0, (float) Screen.bottomOffset / height * this.currentCameraZoom * 2);

        for (int i = 0; i < 3; i++)
        {
            currentCameraPosition[i] = Mathf.Clamp(currentCameraPosition[i],
                MinimumPosition[i] + cameraSize[i] - bottomOffset[i], MaximumPosition[i] - cameraSize[i] + topOffset[i]);
        }

        return currentCameraPosition;
    }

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

        // The camera moves opposite to delta, then is clamped.
        currentCameraPosition = this.CalcCameraPosition(currentCameraPosition - delta);
        this.UpdateCameraPosition();
    }

    private void CheckPositionChanged()
    {
        if (this.PositionChanged != null)
        {
            // previousCameraPosition advances only when the event fires, so small moves add up
            // until one comparison exceeds 0.05.
            if (Mathf.Abs(previousCameraPosition.x - currentCameraPosition.x) > 0.05f || Mathf.Abs(previousCameraPosition.y - currentCameraPosition.y) > 0.05f)
            {
                previousCameraPosition = currentCameraPosition;
                this.PositionChanged(currentCameraPosition);
            }
        }
    }

    public void LookAtKingdom(int kingdomId)
    {
        // Stops the zoom animation even for an unknown id, which leaves the camera in place.
        if (zoomCoroutine != null)
        {
            StopCoroutine(zoomCoroutine);
        }

        if(!CoreBase.Game.KingdomManager.KingdomsById.ContainsKey(kingdomId))
        {
            return;
        }

        currentCameraPosition = this.CalcCameraPosition(GetKingdomPosition(CoreBase.Game.KingdomManager.KingdomsById[kingdomId].Point));
        UpdateCameraPosition();
    }

    public Vector3 PositionOfKingdom(int kingdomId)
    {
        if (!CoreBase.Game.KingdomManager.KingdomsById.ContainsKey(kingdomId))
        {
            // Unknown ids give Vector3.zero.
            return Vector3.zero;
        }

        return GetKingdomPosition(CoreBase.Game.KingdomManager.KingdomsById[kingdomId].Point);
    }

    private void RestoreCameraPosition()
    {
        if (CameraHelper.Instance == null)
        {
            return;
        }
        
        // Resets the camera's angle, distance and orthographic mode before zoom and position are
        // restored.
        CameraHelper.Instance.SetAngle(0);
        CameraHelper.Instance.CameraDistance = 500;
        CameraHelper.Instance.SetOrthographic(true, 4000);

        currentCameraZoom = MinimumZoom + (MaximumZoom - MinimumZoom) / 2;

		CameraHelper.Instance.OrthographicSize = currentCameraZoom;

        AdditionalInfovisible = false;
		
		// Centres on the user's kingdom when a current city exists; DataHelper.KingdomsKingdomId
		// must then be a key of KingdomsById, as the indexer is used.
		var city = CoreBase.Game != null && CoreBase.Game.User != null ? CoreBase.Game.User.CurrentCity : null;
		if (city != null && CoreBase.Game.KingdomManager != null)
        {
			var pos = GetKingdomPosition(CoreBase.Game.KingdomManager.KingdomsById[DataHelper.KingdomsKingdomId].Point);
			currentCameraPosition = this.CalcCameraPosition(pos);
		}

		UpdateCameraPosition();
    }

    public void UpdateCameraPosition()
    {
        CameraHelper.Instance.SetPosition(currentCameraPosition);
        // Every camera move ends here so PositionChanged listeners see it.
        CheckPositionChanged();
    }

    protected Vector3 GetKingdomPosition(Point kingdomData)
    {
        Vector3 back, offset;
        CalculateKingdomPositionData(kingdomData, out back, out offset);
        return CalculateKingdomPosition(back, offset);
    }

    /// <summary>
    /// Each map tile holds Rows by Columns kingdoms: back is the tile the kingdom lies on, offset its
    /// place on that tile in texture pixels. For example, with 5 columns, X 7 is on tile 1, column 2.
    /// </summary>
    protected void CalculateKingdomPositionData(Point kingdomData, out Vector3 back, out Vector3 offset)
    {
        var columns = KingdomsViewData.Instance.Columns;
        var rows = KingdomsViewData.Instance.Rows;
        var tileX = Mathf.FloorToInt((float) kingdomData.X / columns);
        var tileY = Mathf.FloorToInt((float) kingdomData.Y / rows);
        back = new Vector3(tileX, tileY);
        // KingdomOffsets is indexed by row first, then column within the tile.
        offset = KingdomsViewData.Instance.KingdomOffsets[kingdomData.Y - tileY * rows][kingdomData.X - tileX * columns];
    }

    protected Vector3 CalculateKingdomPosition(Vector3 back, Vector3 offset)
    {
        var result = back;

        // Offsets are texture pixels at 2048 per unit, matching the pixelsPerUnit of the
        // downloaded tiles. The half-unit shift puts the origin at a tile's lower-left corner
        // instead of its centre. Tile (1,0) with offset (1024,512) gives (1, −0.25).
        result += offset / 2048f;
        result -= Vector3.one / 2f;

        return result;
    }

    public Vector3 GetKindomArrowPosition(Point kingdomData, bool isStart)
    {
        Vector3 back, offset;
        CalculateKingdomPositionData(kingdomData, out back, out offset);
        return CalculateKingdomArrowPosition(back, offset, isStart);
    }

    protected virtual Vector3 CalculateKingdomArrowPosition(Vector3 back, Vector3 offset, bool isStart)
    {
        // The base ignores isStart and returns the kingdom's own position.
        return CalculateKingdomPosition(back, offset);
    }

    public override IEnumerator ChangeActiveState(bool activate)
    {
        // Asking for the current state does nothing.
        if (this.Active == activate)
        {
            yield break;
        }

        this.Active = activate;
        // The GameObject is activated before SetActiveState because Unity can't start a coroutine
        // on an inactive object.
        gameObject.SetActive(activate);
        if (activate)
        {
            SetActiveState();
        }
        else
        {
            SetInactiveState();
        }
    }

    private IEnumerator Activate()
    {
        var preloadTextures = new HashSet<string>();

        // Slots 4 to 8 of BackSprites take MapPaths[0] to [4]. The lambda captures i itself, and
        // the wait before i++ keeps each callback writing to the slot of its own path.
        if (LoadMapFromCDN)
        {
            var i = 4;
            while (i < 9)
            {
                var path = KingdomsViewData.Instance.MapPaths[i - 4];
                Bundles.Textures.Load(new LoadWaiter<Texture2D>
                {
                    Preload = false,
                    sender = Instance,
                    Callback = (texture) =>
                    {
                        preloadedMapTextures.Add(path, texture);
                        BackSprites[i] = Sprite.Create(texture,
                            new Rect(0,
                                0, texture.width, texture.height),
                            new Vector2(0.5f, 0.5f), 2048);
                        Bundles.Textures.UnloadAsset(path);
                    }
                }, path, false);
                while (!preloadedMapTextures.ContainsKey(path))
                {
                    yield return new WaitForEndOfFrame();
                }
                i++;
            }
        }

        // Gathers each wonder icon path not yet cached; the HashSet drops repeats.
        foreach (var kingdom in CoreBase.Game.KingdomManager.KingdomsById)
        {
            var path = DataHelper.GetWonderById(kingdom.Value.WonderType).WonderMapIcon;
            if (!preloadedTextures.ContainsKey(path))
            {
                preloadTextures.Add(path);
            }
        }

        foreach (var path in preloadTextures)
        {
            Bundles.Textures.Load(new LoadWaiter<Texture2D>
            {
                Preload = false,
                sender = KingdomView_v2.Instance,
                Callback = (texture) =>
                {
                    preloadedTextures.Add(path, texture);
                    Bundles.Textures.UnloadAsset(path);
                }
            }, path, false);
            while (!preloadedTextures.ContainsKey(path))
            {
                // If the game stops during a wait, the transition animation is closed and
                // activation ends without building the map.
                if (!CoreBase.Game.IsStarted)
                {
                    ViewSwitcher.Instance.StartCloseChangeScreenAnimation();
                    yield break;
                }
                yield return new WaitForEndOfFrame();
            }
        }
        // set makes the first kingdom with a non-negative id overwrite both bounds, so values left
        // in the static fields from an earlier activation don't count.
        var set = true;
        foreach (var kingdom in CoreBase.Game.KingdomManager.KingdomsByPoint)
        {
            if (kingdom.Value.KingdomId < 0)
                continue;

            var position = this.GetKingdomPosition(kingdom.Value.Point);
            if (position.x < MinimumPosition.x || set)
            {
                MinimumPosition.x = position.x;
            }
            if (position.x > MaximumPosition.x || set)
            {
                MaximumPosition.x = position.x;
            }

            if (position.y < MinimumPosition.y || set)
            {
                MinimumPosition.y = position.y;
            }
            if (position.y > MaximumPosition.y || set)
            {
                MaximumPosition.y = position.y;
            }

            set = false;
        }

        // Order matters: CreateSprites needs the kingdom bounds and widens them,
        // CompetitionsChanged needs _textureOffset from CreateKingdoms, and RestoreCameraPosition
        // clamps against the widened bounds.
        CreateSprites();
        CreateKingdoms();

        CompetitionsChanged();
        Subscribe();
        RestoreCameraPosition();
        ViewSwitcher.Instance.StartCloseChangeScreenAnimation();
    }

    /// <summary>
    /// Rebuilds only the kingdom info objects, and not while CoreBase.Game.IsFast is set.
    /// </summary>
    private void KingdomsChangedHandler()
    {
        if (CoreBase.Game.IsFast)
        {
            return;
        }

        CreateKingdoms();
    }

    private void CreateSprites()
    {
        // Tile i covers [i − 0.5, i + 0.5], so adding 0.5 finds the tile index; the maxima are
        // exclusive. Kingdom x from −0.3 to 1.2 gives tiles 0 and 1.
        var minimumX = Mathf.FloorToInt(MinimumPosition.x + 0.5f);
        var maximumX = Mathf.CeilToInt(MaximumPosition.x + 0.5f);

        var minimumY = Mathf.FloorToInt(MinimumPosition.y + 0.5f);
        var maximumY = Mathf.CeilToInt(MaximumPosition.y + 0.5f);

        // Bounds become the outer tile edges plus 0.125: for tiles 0 and 1 that is −0.625 to
        // 1.625.
        MinimumPosition.x = MinimumPosition.x = minimumX - 0.625f;
        MinimumPosition.y = minimumY - 0.625f;

        MaximumPosition.x = maximumX - 1 + 0.625f;
        MaximumPosition.y = maximumY - 1 + 0.625f;

        // Every tile gets the main back. Tiles on the outer ring also get four side pieces 0.5625
        // out from the centre, two variants alternating at ±0.125 and ±0.375, and the four corner
        // tiles get a corner piece.
        for (var i = minimumX; i < maximumX; i++)
        {
            for (var j = minimumY; j < maximumY; j++)
            {
                this.CreateSprite(SPRITE_MAIN_BACK, i, j);
                if (i == minimumX)
                {
                    if (j == minimumY)
                    {
                        this.CreateSprite(SPRITE_BOTTOM_LEFT, i - 0.5625f, j - 0.5625f);
                    }
                    this.CreateSprite(SPRITE_LEFT, i - 0.5625f, j - 0.125f);
                    this.CreateSprite(SPRITE_LEFT_2, i - 0.5625f, j - 0.375f);
                    this.CreateSprite(SPRITE_LEFT_2, i - 0.5625f, j + 0.125f);
                    this.CreateSprite(SPRITE_LEFT, i - 0.5625f, j + 0.375f);
                }
                if (i == maximumX - 1)
                {
                    if (j == maximumY - 1)
                    {
                        this.CreateSprite(SPRITE_TOP_RIGHT, i + 0.5625f, j + 0.5625f);
                    }
                    this.CreateSprite(SPRITE_RIGHT, i + 0.5625f, j - 0.125f);
                    this.CreateSprite(SPRITE_RIGHT_2, i + 0.5625f, j - 0.375f);
                    this.CreateSprite(SPRITE_RIGHT_2, i + 0.5625f, j + 0.125f);
                    this.CreateSprite(SPRITE_RIGHT, i + 0.5625f, j + 0.375f);
                }
                if (j == minimumY)
                {
                    if (i == maximumX - 1)
                    {
                        this.CreateSprite(SPRITE_BOTTOM_RIGHT, i + 0.5625f, j - 0.5625f);
                    }
                    this.CreateSprite(SPRITE_BOTTOM, i + 0.125f, j - 0.5625f);
                    this.CreateSprite(SPRITE_BOTTOM_2, i + 0.375f, j - 0.5625f);
                    this.CreateSprite(SPRITE_BOTTOM_2, i - 0.125f, j - 0.5625f);
                    this.CreateSprite(SPRITE_BOTTOM, i - 0.375f, j - 0.5625f);
                }
                if (j == maximumY - 1)
                {
                    if (i == minimumX)
                    {
                        this.CreateSprite(SPRITE_TOP_LEFT, i - 0.5625f, j + 0.5625f);
                    }
                    this.CreateSprite(SPRITE_TOP, i + 0.125f, j + 0.5625f);
                    this.CreateSprite(SPRITE_TOP_2, i + 0.375f, j + 0.5625f);
                    this.CreateSprite(SPRITE_TOP_2, i - 0.125f, j + 0.5625f);
                    this.CreateSprite(SPRITE_TOP, i - 0.375f, j + 0.5625f);
                }
            }
        }
    }

    private void CreateKingdoms()
    {
        // Walks backwards so RemoveAt keeps the remaining indexes valid. Live objects without
        // KingdomsInfoView (the background sprites) are kept, while destroyed entries and info
        // objects are removed.
        for (int i = _childs.Count - 1; i >= 0; i--)
        {
            GameObject child = _childs[i];
            if (child)
            {
                var component = child.GetComponent<KingdomsInfoView>();
                if (!component)
                {
                    continue;
                }
            }

            Destroy(child);
            _childs.RemoveAt(i);
        }
        KingdomsInfoView.Clear();

        foreach (var kingdom in CoreBase.Game.KingdomManager.KingdomsByPoint)
        {
            if (kingdom.Value.KingdomId < 0)
                continue;

            var obj = Instantiate(KingdomsInfoPrefab);
            // Named by its kingdom, as the world map's locations are by their cells.
            obj.name = "Kingdom" + kingdom.Value.KingdomId;
            var script = obj.GetComponent<KingdomsInfoView>();
            obj.transform.parent = this.transform;
            script.Init(kingdom.Value);

            obj.transform.position = GetKingdomPosition(kingdom.Value.Point);
            this._textureOffset = (script.Texture.transform.position - obj.transform.position);
            _childs.Add(obj);
        }
    }

    private void CompetitionsChanged()
    {
        // A kingdom competition takes precedence over an alliance battle; with neither, an
        // existing arrow is destroyed.
        if (CoreBase.Game.CompetitionsManager.KingdomCompetitionIsActive())
        {
            AddArrowEffect(CoreBase.Game.CompetitionsManager.EnemyKingdomId);
        }
        else if (AllianceBattleHelper.GetSuitable().IsActive()
            && AllianceBattleHelper.GetSuitable().EnemyKingdomId != 0
            && AllianceBattleHelper.GetSuitable().IsAllianceBattleMember())
        {
            AddArrowEffect(AllianceBattleHelper.GetSuitable().EnemyKingdomId);
        }
        else if (_arrowEffect != null)
        {
            GameObject.Destroy(_arrowEffect.gameObject);
        }
    }

    public void AddArrowEffect(int enemyKingdomId)
    {
        // Created once and placed at the view's origin; if the prefab lacks
        // KingdomsCompetitionArrowEffect, the instance is destroyed and nothing is drawn.
        if (_arrowEffect == null)
        {
            GameObject obj = GameObject.Instantiate(CompetitionsArrowEffectPrefab);
            if (obj != null)
            {
                _arrowEffect = obj.GetComponent<KingdomsCompetitionArrowEffect>();
            }

            if (_arrowEffect == null)
            {
                if (obj)
                {
                    GameObject.Destroy(obj);
                }
                return;
            }

            _arrowEffect.transform.parent = this.transform;
            _arrowEffect.transform.localPosition = Vector3.zero;
        }

        CityData myCity = CoreBase.Game.User.CurrentCity;

        // While a phantom city exists, the Z of its point is taken as the user's kingdom id.
        int myKingdomId = myCity.CityPhantom != null ? myCity.CityPhantom.Point.Z : myCity.KingdomId;

        KingdomData myKingdom, enemyKingdom;
        Dictionary<int, KingdomData> kingdomsById = CoreBase.Game.KingdomManager.KingdomsById;
        // If either kingdom is unknown, the arrow is destroyed and the field cleared.
        if (!kingdomsById.TryGetValue(myKingdomId, out myKingdom)
            || !kingdomsById.TryGetValue(enemyKingdomId, out enemyKingdom))
        {
            GameObject.Destroy(_arrowEffect.gameObject);
            _arrowEffect = null;
            return;
        }

        Point point = myKingdom.Point;
        Point point2 = enemyKingdom.Point;

        Vector3 startArrow = this.GetKindomArrowPosition(point, true) + this._textureOffset;
        Vector3 endArrow = this.GetKindomArrowPosition(point2, false) + this._textureOffset;

        if (!_arrowEffect.SetArrow(startArrow, endArrow))
        {
            GameObject.Destroy(_arrowEffect.gameObject);
        }
    }

    private void PanelManager_PanelOpened(DynamicControl v)
    {
        // Only while this view is current does an open CompetitionInfoPanel with a fullscreen
        // UpPanel turn the resource panel on; it turns off once no panel is visible.
        if (ViewSwitcher.Instance.CurrentView != this)
        {
            return;
        }

        if (PanelManager.Instance.GetPanel<CompetitionInfoPanel>() != null && Ngui.gui.UpPanel.IsFullscreen)
        {
            Ngui.gui.UpPanel.KingdomsViewResPanelEnable = true;
        }
    }

    private void PanelManager_PanelClosed(DynamicControl v)
    {
        if (ViewSwitcher.Instance.CurrentView != this)
        {
            return;
        }

        if (PanelManager.Instance.IsAnyPanelVisible)
        {
            return;
        }
        Ngui.gui.UpPanel.KingdomsViewResPanelEnable = false;
    }

    private void ScreenOffsetChanged()
    {
        // Safe-area changes alter the offsets used in CalcCameraPosition, so the position is
        // reclamped.
        this.SetZoom();
    }

    protected virtual void SetActiveState()
    {
        StartCoroutine(Activate());
    }

    private void CreateSprite(int index, float x, float y)
    {
        var sprite = GameObject.Instantiate(KingdomsBackPrefab);
        // index must be a valid slot of BackSprites.
        sprite.GetComponent<SpriteRenderer>().sprite = BackSprites[index];
        sprite.transform.parent = this.transform;
        sprite.transform.localPosition = new Vector3(x, y);
        _childs.Add(sprite);
    }

    protected virtual void SetInactiveState()
    {
        // Emptying the caches makes the next activation load every texture again.
        preloadedTextures.Clear();
        preloadedMapTextures.Clear();
        Unsubscribe();
        _childs.ForEach(Destroy);
        _childs.Clear();
        KingdomsInfoView.Clear();
    }

    protected override void Subscribe()
    {
        base.Subscribe();
        // Removing the handler first keeps a single registration if Subscribe runs twice.
        CoreBase.Game.CompetitionsManager.Changed -= CompetitionsChanged;
        CoreBase.Game.CompetitionsManager.Changed += CompetitionsChanged;
        PanelManager.Instance.PanelOpened += PanelManager_PanelOpened;
        PanelManager.Instance.PanelClosed += PanelManager_PanelClosed;
        PanelManager.Instance.ScreenSafeArea.CurrentUiOffsetChanged += ScreenOffsetChanged;
    }

    protected override void Unsubscribe()
    {
        base.Unsubscribe();
        CoreBase.Game.CompetitionsManager.Changed -= CompetitionsChanged;
        PanelManager.Instance.PanelOpened -= PanelManager_PanelOpened;
        PanelManager.Instance.PanelClosed -= PanelManager_PanelClosed;
        PanelManager.Instance.ScreenSafeArea.CurrentUiOffsetChanged -= ScreenOffsetChanged;
    }

    /// <summary>
    /// Keyed by asset path and filled by the load callbacks in Activate, whose waits poll these for
    /// their path.
    /// </summary>
    public Dictionary<string, Texture2D> preloadedTextures = new Dictionary<string, Texture2D>();
    public Dictionary<string, Texture2D> preloadedMapTextures = new Dictionary<string, Texture2D>();
}
