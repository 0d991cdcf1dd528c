/*
 * Shows one cell of the kingdom map as a Unity object: Init binds it to a coordinate, and
 * SetLocation takes that cell's LocationData and works out a model path from the location type and
 * how its owner relates to the current user. It then asks KingdomView_v2 for that skin, and
 * SkinLoadedCallback places the loaded model, its shadow and shield and reads label anchors from
 * it. Update hides the object when nothing needs showing, drives monster idle and attack poses,
 * expires the dome and moves screen-space labels. Those labels, domes, walls and effects come from
 * static pools that every instance shares; the first Awake creates them. Awake must run before
 * Init, and Init before SetLocation.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Data;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

public class KingdomLocation : MonoBehaviour
{
	#region Data
	/// <summary>
	/// Every instance shares one highlight material: the first click copies SharedMaterial in here
	/// and sets its render queue to 4000, and StopPlaying puts it back on rdr after each flash.
	/// </summary>
	private static Material _sharedMaterial;
	public Material SharedMaterial;

	/// <summary>
	/// Highlight renderer, switched on only during the click flash. Its local scale and position
	/// change for wonder points and alliance cities, and Init and SetClanCityLocation restore them.
	/// </summary>
	public MeshRenderer rdr;
	public GameObject dissolve;
	public Animation dissolveAnim;
	
	/// <summary>
	/// Non-null only while the click fade runs; Update will not deactivate the object during that
	/// time, and StopPlaying sets it back to null.
	/// </summary>
	private Coroutine _clickAnimationCoroutine;
	private Coroutine _dissolveAnimationCoroutine;
	/// <summary>
	/// True from the first frame of a click fade until StopPlaying. A restarted click then keeps
	/// the material instance already in use instead of assigning the shared one again.
	/// </summary>
	private bool _playing;
	private Point _point;
	protected LocationType _type;
	protected LocationData _locationData;
	protected int _level;
	/// <summary>
	/// True while rdr carries the enlarged wonder scale, so Init changes the scale only when a cell
	/// moves onto or off the wonder point.
	/// </summary>
	private bool _needResetScale;
	/// <summary>
	/// rdr position captured in Awake. OnClick pulls rdr forward in z and alliance cities shift it
	/// right, so Init and SetClanCityLocation restore it.
	/// </summary>
	protected Vector3 rdrLocalPosition;

	protected Transform _shield;
	public Transform _shadow;

	/// <summary>
	/// Base rdr scale. The wonder point uses twice this, and three times it (2 × 1.5 ≈ 0.530) in
	/// the throne kingdom.
	/// </summary>
	public const float LOCATION_SIZE = 0.1767767f;
	/// <summary>
	/// Uniform scale given to every loaded skin in ProcessSkinModel; alliance city models override
	/// it with 0.0009.
	/// </summary>
	private const float MODEL_SIZE = 0.0012f;
	public GameObject _lastModel;
	protected string _skin;
	/// <summary>
	/// Set when label anchors are recomputed, so the next UpdateUIPosition places labels even if
	/// the screen position has not moved.
	/// </summary>
	private bool _forceUpdateUIPos;

	/// <summary>
	/// One marker for all instances, created lazily and attached to whichever instance matches the
	/// highlighted point.
	/// </summary>
	private static NavigationHighlightMarker _navigationMarker;

	/// <summary>
	/// These sizes are passed both when the pools are built and when Prepare refills them in
	/// InitPool.
	/// </summary>
	private const int BOOKMARK_POOL_SIZE = 15;
	private const int NAME_POOL_SIZE = 50;
	private const int WONDER_NAME_POOL_SIZE = 1;
	private const int LEVEL_POOL_SIZE = 50;
	private const int DOME_POOL_SIZE = 20;
	private const int GREEN_POOL_SIZE = 10;
	private const int EMPEROR_POOL_SIZE = 1;
	private const int WAITER_POOL_SIZE = 10;
	private const int ALLIANCE_CITY_NAME_POOL_SIZE = 3;
	private const int ALLIANCE_CITY_BUILD_POOL_SIZE = 2;
	private const int ALLIANCE_CITY_BUILD_END_POOL_SIZE = 1;

	/// <summary>
	/// Gathers every prefab handed to the three pool factories; it is allocated with room for 19.
	/// </summary>
	private static List<GameObject> _cachedPrefabs;
	/// <summary>
	/// Screen-space limits for label visibility, computed once in the first Awake from the screen
	/// size at that moment. For 768×1024 they give a horizontal range of -192 to 960 and a vertical
	/// range of -192 to 1024.
	/// </summary>
	private static float minHOffset;
	private static float maxHOffset;
	private static float maxVOffset;
	private static float minVOffset;
	/// <summary>
	/// Small negative local z given to the green marker and the dome so they sit in front of the
	/// model.
	/// </summary>
	protected const float MINIMAL_DISTANCE = -0.01f;

	/// <summary>
	/// poolsInited makes pool creation happen once per process; needPreparePool asks the next Awake
	/// to refill them, and Clear sets it again.
	/// </summary>
	private static bool poolsInited = false;
	private static bool needPreparePool = true;
	private static PoolHelper<LocationUIBookmark> _bookmarkPool = null;
	private static PoolHelper<LocationUIName> _namePool = null;
	private static PoolHelper<LocationUIMonsterName> _monsterNamePool = null;
	private static PoolHelper<LocationUILevel> _levelPool = null;
	private static PoolHelper<LocationUIMonsterLevel> _monsterLevelPool = null;
	private static PoolHelper<LocationUITimer> _locTimerPool = null;
	private static PoolHelper<GameObject> _domePool = null;
	private static PoolHelper<GameObject> _greenPool = null;
	private static PoolHelper<LocationUIWonderName> _wonderNamePool = null;
	private static PoolHelper<LocationUIWonderTitle> _wonderTitlePool = null;
	private static PoolHelper<LocationUIWaiter> _waiterPool = null;
	private static PoolHelper<LocationUIEmperor> _emperorPool = null;
	/// <summary>
	/// One pool per WallType value, filled in InitPool and chosen in AddWall and ReleaseWall
	/// through each wall's config.
	/// </summary>
	private static readonly Dictionary<WallType, PoolHelper<AllianceCityWall>> _wallPools = new Dictionary<WallType, PoolHelper<AllianceCityWall>>(EnumComparer.WallType);
	private static PoolHelper<LocationUIAllianceCityName> _allianceCityNamePool = null;
	private static PoolHelper<GameObject> _allianceCityBuildPool = null;
	private static PoolHelper<GameObject> _allianceCityBuildEndPool = null;

	/// <summary>
	/// Guards the one-time offset calculation in Awake.
	/// </summary>
	private static bool needCalcOffset = true;
	/// <summary>
	/// InitPool and Clear index this map for every WallType, so each enum value needs an entry here
	/// or a KeyNotFoundException follows.
	/// </summary>
	private static readonly Dictionary<WallType, int> WallPoolSizes = new Dictionary<WallType, int>(EnumComparer.WallType)
	{
		{ WallType.Line, 50 },
		{ WallType.Corner, 20 },
		{ WallType.CornerIn, 20 },
		{ WallType.DoubleCorner, 5 },
		{ WallType.DoubleCornerIn, 5 }
	};
	/// <summary>
	/// Local rotation given to every loaded skin model.
	/// </summary>
	private static Quaternion modelRotation = Quaternion.Euler(0, -180, -45);
	
	#region Alliance city
	/// <summary>
	/// Screen position of the name anchor at the last label move; a shift with squared length of
	/// 0.05 or less leaves labels where they are.
	/// </summary>
	private Vector3 _oldUIPos = Vector3.zero;
	private bool isAllianceCity;
	private bool isAllianceCityBuild;
	private bool isAllianceCityBuildEnd;

	/// <summary>
	/// World offset for the alliance city name label; the building effects use the same x and y in
	/// local space.
	/// </summary>
	private Vector3 _allianceCityNameOffset = new Vector3(0.12f, -0.2f, 0f);
	private AllianceCityData allianceCity;
	private LocationUIAllianceCityName _allianceCityUI;

	private GameObject _allianceCityBuild;
	private GameObject _allianceCityBuildEnd;

	#endregion
	
	#region Alliance battle
	/// <summary>
	/// Set by SetAllianceWall. AddWalls compares each key with the current user's alliance id to
	/// choose the wall material.
	/// </summary>
	private Dictionary<int, WallFlags> _wallData;
	/// <summary>
	/// Live pooled walls, keyed like _wallData.
	/// </summary>
	private readonly Dictionary<int, AllianceCityWall> _walls = new Dictionary<int, AllianceCityWall>(8);
	/// <summary>
	/// Scratch list: keys are gathered first because _walls cannot change while its Keys are being
	/// enumerated.
	/// </summary>
	private readonly List<int> _toRemoveWalls = new List<int>();
	#endregion
	
	#region Dome
	private GameObject _domeObject;
	/// <summary>
	/// Expiry compared with DateTime.Now on every UpdateDome call.
	/// </summary>
	private DateTime _domeEnd = DateTime.MinValue;
	private bool _domeEnabled;
	#endregion
	
	#region Green object
	private GameObject _greenObject;
	#endregion
	
	#region Monster data
	protected Transform _monsterTransform;
	protected Animation _monsterAnimation;
	protected Quaternion _initialMonsterRotation;
	protected Quaternion _idleMonsterRotation;
	protected static Quaternion _initialMonsterRotationConst = Quaternion.Euler(new Vector3(45, 90, 90));
	protected static Quaternion _initialCounselorMonsterRotationConst = Quaternion.Euler(new Vector3(120, 90, 90));
	protected static Quaternion _idleMonsterRotationConst = Quaternion.Euler(new Vector3(90, 90, 90));
	/// <summary>
	/// True while a live monster model is shown. When the cell's data changes, this makes the death
	/// animation play before the model is dropped.
	/// </summary>
	private bool _needDestroyMonster;
	/// <summary>
	/// Old monster model kept during its death animation. While it is set, RequestNewSkin does
	/// nothing and Update keeps the object active.
	/// </summary>
	private GameObject _destroyingMonster;
	/// <summary>
	/// Frame and attacker of the last accepted attack; AttackMonster uses them to throttle hits and
	/// UpdateMonsterAnimation uses them to delay the return to idle.
	/// </summary>
	private int _attackedFrame = -1;
	private int _attackerId = -1;
	#endregion
	
	#region UI
	private LocationUIBookmark _bookmarkUI;
	/// <summary>
	/// The is* flags say which labels should exist. The matching UI objects are popped lazily by
	/// the UpdateUI* helpers and returned in ClearUI and InitNameAndLevelUI.
	/// </summary>
	private bool isBookmark;
	private int bookmarkType;
	private LocationUITimer _timerUI;
	private LocationUIMonsterLevel _monsterLevelUI;
	private LocationUILevel _levelUI;
	private LocationUIEmperor _emperorUI;
	private bool isLevel;
	private LocationUILevel.IconType locationType;
	public LocationUIName _nameUI;
	private LocationUIMonsterName _monsterNameUI;
	private LocationUIWonderName _wonderUI;
	private LocationUIWonderTitle _wonderTitleUI;
	private LocationUIWaiter _waiter;
	private bool isName;
	private bool isMonster;
	private bool isTimer;
	private bool isWonder;
	private bool isWonderTitle;
	private bool isWaiter;
	private bool isEmperor;
	private IUser usr;
	private AllianceData ally;
	private Transform _cachedTransform;
	/// <summary>
	/// While set, every instance repositions its labels each frame whether or not they moved.
	/// </summary>
	public static bool ForceUIUpdate;

	/// <summary>
	/// World-space offsets from the cell to the flag and level anchors, read from the model's
	/// "flag" and "lvl" children in UpdateLocationInfoOffset.
	/// </summary>
	private Vector3 _bookmarkOffset = _defaultBookmarkOffset;
	private Vector3 _levelOffset = Vector3.zero;
	private static readonly Vector3 _defaultBookmarkOffset = new Vector3(0.086f, 0.029f, 0f);
	private static readonly Vector3 _nameOffset = new Vector3(0.0f, -0.1f, 0.0f);
	private Vector3 _emperorOffset = new Vector3(0.1f, +0.03f, 0f);
	private Vector3 _wonderNameOffset = new Vector3(0f, -0.23f, 0f);
	/// <summary>
	/// Screen-space offsets added after the wonder title is positioned, scaled by screenScale in
	/// UpdateUIWonderTitlePosition.
	/// </summary>
	private Vector3 _wonderTitleGlobalOffset = new Vector3(0f, 630f, 0f);
	private Vector3 _throneTitleGlobalOffset = new Vector3(0, 950, 0);
	/// <summary>
	/// Refreshed at the start of each label pass; IsBookmarkVisible reads it, so it must be updated
	/// first.
	/// </summary>
	private Matrix4x4 _localToWorldMatrix = Matrix4x4.identity;
	
	/// <summary>
	/// Tint given to city shadows in the throne kingdom together with the snow texture.
	/// </summary>
	private readonly Color ThroneMapShadowColor = new Color(0.5686f, 0.6705f, 0.749f);
	#endregion
	#endregion
	
	#region Model Data
	public Point Point { get { return _point; } }
	public LocationData LocationData { get { return _locationData; } }
	
	/// <summary>
	/// Matches the fixed cell 256,512 in any kingdom, because Z is not checked.
	/// </summary>
	protected bool IsWonderPoint
	{
		get { return _point.X == 256 && _point.Y == 512; }
	}
	#endregion
	
	#region Init
	/// <summary>
	/// One-time static setup (screen offsets, pools) happens here, so the first instance's Awake
	/// has to run before any instance uses a pool.
	/// </summary>
	protected virtual void Awake()
	{
		_cachedTransform = transform;
		// Marks the transform as changed so anything that tracks hasChanged picks it up on the
		// first frame.
		_cachedTransform.hasChanged = true;

		if (needCalcOffset)
		{
			needCalcOffset = false;

			// Horizontal margin of a quarter of the screen width (192/768); for 1536 px wide it
			// gives -384 to 1920.
			minHOffset = 192.0f * Screen.width / 768.0f;
			maxHOffset = Screen.width + minHOffset;
			minHOffset = -minHOffset;

			maxVOffset = Screen.height;
			minVOffset = -(192.0f * Screen.height / 1024.0f);

			CoreBase.Log("Global map names trimming 0x" + minHOffset + "-" + maxVOffset + "x" + maxHOffset);
		}

		if (rdr != null)
		{
			rdrLocalPosition = rdr.transform.localPosition;
		}
		
		// Init, ClearUI and the Dome and Green helpers push into the static pools, so they must
		// exist before Init is first called.
		InitPool();
	}

	/// <summary>
	/// Rebinds this cell to a coordinate and resets it to "no data". Its model is hidden but kept,
	/// so SetLocation can reuse it when the skin path stays the same.
	/// </summary>
	public virtual void Init(int x, int y, int kingdomId)
	{
		Point lastPoint = _point;
		_point = new Point(x, y, kingdomId);

		// A click flash still running for the old point is stopped through StopPlaying, which also
		// clears IsPanelOpening and the material instance.
		if (_clickAnimationCoroutine != null && lastPoint != _point) 
		{
			StopCoroutine(_clickAnimationCoroutine);
			StopPlaying();
		}
		
		// A monster death still playing belongs to the old cell, so it is dropped at once; its
		// scheduled DestroyMonster then finds nothing to do.
		if (lastPoint != _point)
		{
			if (_destroyingMonster != null)
			{
				Destroy(_destroyingMonster);
			}	
			_destroyingMonster = null;
			_needDestroyMonster = false;
		}

		// The wonder model is larger, so rdr is scaled up once on entering the wonder point and
		// back down on leaving it.
		if (IsWonderPoint)
		{
			if (!_needResetScale)
			{
				_needResetScale = true;
				rdr.gameObject.transform.localScale = Vector3.one * 2 * LOCATION_SIZE * (kingdomId == DataHelper.ThroneKingdomId ? 1.5f : 1f);
			}
		}
		else if (_needResetScale) 
		{
			_needResetScale = false;
			rdr.gameObject.transform.localScale = Vector3.one * LOCATION_SIZE;
		}

		if (rdr != null)
		{
			rdr.gameObject.transform.localPosition = rdrLocalPosition;
		}

		// With the data cleared, the next SetLocation with any data takes the full path instead of
		// the "same data" shortcut.
		_locationData = null;
		if (_lastModel != null) 
		{
			_lastModel.SetActive(false);
		}
		InitClanCity();
		// The bookmark widget is kept here; UpdateBookmark then decides, for the new point,
		// whether it stays.
		ClearUI(false);
		UpdateBookmark();
		DisableDome();
		HideGreen();

		// SetLocation subscribes again for monster points. Removing a handler that is not
		// subscribed has no effect on a C# event.
		CoreBase.Game.KingdomManager.MonsterAttacked -= MonsterAttackedHandler;
		UpdateNavigationHighlightState();
	}

    /// <summary>
    /// True when there is no data or the type is Void or VisiblePoint.
    /// </summary>
    protected bool IsEmptyLocation
    {
        get { return _locationData == null || _locationData.Type == LocationType.Void || _locationData.Type == LocationType.VisiblePoint; }
    }

	protected bool IsClanDummyLocation
	{
		get { return _locationData != null && (_locationData.Type == LocationType.AllianceCityNew || _locationData.Type == LocationType.AllianceCityPart); }
	}

	/// <summary>
	/// Clearing the flag first skips the death animation, so the monster model is destroyed at once
	/// instead of playing out.
	/// </summary>
	public void ClearLocation()
	{
		_needDestroyMonster = false;
		SetLocation(null);
	}

	/// <summary>
	/// Applies new cell data. Empty or clan dummy data clears the cell. Otherwise it fills type,
	/// level and owner, chooses a model path by type, requests the skin or reuses the current
	/// model, and refreshes the labels.
	/// </summary>
	public void SetLocation(LocationData loc)
	{
		// When the previous call stopped for missing monster info, it set isWaiter; the same data
		// reference then takes the full path again instead of the label-only shortcut.
		bool waiterRequested = isWaiter;
		if (_locationData == loc && !waiterRequested)
		{
			InitNameAndLevelUI();
			return;
		}

		_locationData = loc;
		isWaiter = false;

		// PrepareLocationInfo sets the real type; on the empty path it stays Void.
		_type = LocationType.Void;
		GameObject go = gameObject;

		bool delayedInit = false;

		// If a monster was shown, ShowMonsterDeath moves it to _destroyingMonster and sets
		// delayedInit; the method then returns, and DestroyMonster finishes this cleanup after the
		// animation. Otherwise the clan city state is reset, and non-dummy cells are rebound
		// through Init.
		if (IsEmptyLocation || IsClanDummyLocation)
		{
            if (_needDestroyMonster)
            {
                ShowMonsterDeath(ref delayedInit);
            }
			SetEmptyLocation();

			if (delayedInit)
				return;

			SetClanCityLocation();

			if (!IsClanDummyLocation)
			{
			    Init(Point.X, Point.Y, Point.Z);
			}
			
			return;
		}
		// Update may have deactivated an empty cell, so it is switched back on before new content
		// is shown.
		if (!go.activeSelf)
		{
			go.SetActive(true);
		}

		PrepareLocationInfo();
		
		// The green marker appears only on resource locations owned by the current user.
		if (usr != null && usr.Id == CoreBase.Game.User.Id && DataHelper.IsResourceLocation(_type)) 
		{
			ShowGreen();
		}
		else
		{
			HideGreen();
		}

		// The dome ends at receive time plus the remaining seconds; a boost received with 90 s
		// left expires 90 s after receipt, and EnableDome drops it at once if that moment has
		// passed.
		if (_locationData.Boosts.ContainsKey(BoostType.AntiGravity)) 
		{
			LocationBoostData data = _locationData.Boosts[BoostType.AntiGravity];

			EnableDome(data.ReceiveTime.AddSeconds(data.RemainingTime));
		}
		else 
		{
			DisableDome();
		}

		// If a branch finds no dictionary entry, the path stays empty.
		string modelPath = string.Empty;
		switch (_type) 
		{
			case LocationType.Wonder:
			case LocationType.ThroneOfTitans:
				SetWonderLocation(ref modelPath);
				break;

			case LocationType.MonsterPoint:
				// Missing monster info returns before any event subscription, skin request or
				// label refresh. The waiter flag set there makes the next call with the same data
				// retry.
				if (!SetMonsterLocation(ref modelPath))
				{
					return;
				}
				break;

			case LocationType.SpecialRevengePoint:
            case LocationType.BossMonsterResourcePoint:
            case LocationType.PetPoint:
            case LocationType.Lair:
            case LocationType.BossTorghar:
            case LocationType.TremorLair:
				// If a live monster was shown, its death animation plays first and delayedInit
				// holds back the skin request; DestroyMonster later requests the lair model.
				SetLairLocation(ref modelPath, ref delayedInit);
				break;

			case LocationType.PhantomCity:
				SetCityPhantomLocation(ref modelPath);
				break;

			default:
				SetDefaultLocation(ref modelPath);
				break;
		}
		
		// Recomputed after the branch, so only monster points count as having a live monster.
		_needDestroyMonster = _type == LocationType.MonsterPoint;
		
		// Unsubscribing first keeps repeated SetLocation calls from adding the handler more than
		// once.
		CoreBase.Game.KingdomManager.MonsterAttacked -= MonsterAttackedHandler;
		if (_needDestroyMonster)
		{
			CoreBase.Game.KingdomManager.MonsterAttacked += MonsterAttackedHandler;
		}

		// A skin is requested when no model exists or the path changed. Otherwise the current
		// model is reused and only the shield's visibility is refreshed.
		if (_lastModel == null || _skin != modelPath)
		{
			if (!delayedInit)
			{
				RequestNewSkin(modelPath);
			}
		}
		else
		{
			if(HasEmbeddedShield && _shield!=null)
				_shield.gameObject.SetActive(_locationData.WonderState == WonderLocationState.ExactlyDefended);
            
			_lastModel.SetActive(true);
		}

		// Labels are refreshed last because InitNameAndLevelUI reads the _type, _level, usr and
		// ally values filled in above.
		UpdateBookmark();
		InitNameAndLevelUI();
		UpdateShadowMaterialForThroneKingdom();
	}
	
	/// <summary>
	/// True only for Wonder and ThroneOfTitans data; these models carry a "Dome" child used as a
	/// shield.
	/// </summary>
	private bool HasEmbeddedShield
	{
		get
		{
			if (_locationData == null)
			{
				return false;
			}
			
			if (_locationData.Type == LocationType.Wonder)
			{
				return true;
			}

			if (_locationData.Type == LocationType.ThroneOfTitans)
			{
				return true;
			}
			
			return false;
		}
	}
	
	/// <summary>
	/// Drops the model and every label, including the bookmark, and then works out the bookmark
	/// again. When there is no data, X and Y become -1, and the Init that follows in SetLocation
	/// binds the cell to that coordinate.
	/// </summary>
	protected void SetEmptyLocation()
	{
		_needDestroyMonster = false;

		_skin = null;
		ClearUI(true);
		_levelOffset = Vector3.zero;
		_bookmarkOffset = _defaultBookmarkOffset;
		if (_lastModel != null)
		{
			Destroy(_lastModel);
			_lastModel = null;
		}

		DisableDome();
		HideGreen();
		UpdateBookmark();
		if (_locationData == null && _point != null)
		{
			_point.X = -1;
			_point.Y = -1;
		}

		CoreBase.Game.KingdomManager.MonsterAttacked -= MonsterAttackedHandler;
	}
		
	/// <summary>
	/// The wonder model is looked up by the kingdom (Z) of the location's own point.
	/// </summary>
	protected void SetWonderLocation(ref string modelPath)
	{
		modelPath = DataHelper.GetWonderByKingdom(_locationData.Point.Z).Model;
	}
	
	/// <summary>
	/// Uses the City dictionary entry for _level. A skin id takes precedence over the level skin,
	/// and "_Phantom" is inserted before the extension, so "a.unity3d" becomes "a_Phantom.unity3d".
	/// If the level is missing the path is left as it was. Phantom cities never show a dome.
	/// </summary>
	protected virtual void SetCityPhantomLocation(ref string modelPath)
	{
		DictionaryInfo.Location locDict;
		DataHelper.Dictionary.Location.TryGetValue(LocationType.City, out locDict);

		if (locDict != null && locDict.Levels.ContainsKey(_level))
		{
			if (_locationData.CitySkinId != 0)
			{
				modelPath = DataHelper.GetCityModelBySkinId(_locationData.CitySkinId);
				modelPath = modelPath.Replace(".unity3d", "_Phantom.unity3d");
			}
			else
			{
				modelPath = DataHelper.GetLevelSkin(locDict.Levels[_level]);
				modelPath = modelPath.Replace(".unity3d", "_Phantom.unity3d");
			}
		}

		DisableDome();
	}

	/// <summary>
	/// Looks up the entry for this type and level and returns without a path if there is none. A
	/// skin id overrides the level skin, and then the owner relation adds a suffix. Burning cities
	/// add "_destroyed" after any such suffix: "a_Comrade.unity3d" becomes
	/// "a_Comrade_destroyed.unity3d".
	/// </summary>
	protected virtual void SetDefaultLocation(ref string modelPath)
	{
		DictionaryInfo.Location locDict;
		DataHelper.Dictionary.Location.TryGetValue(_type, out locDict);

		if (locDict == null || !locDict.Levels.ContainsKey(_level))
			return;
		if (_locationData.CitySkinId != 0)
		{
			modelPath = DataHelper.GetCityModelBySkinId(_locationData.CitySkinId);
		}
		else
		{
			modelPath = DataHelper.GetLevelSkin(locDict.Levels[_level]);
		}

		SetUserCityLocation(ref modelPath);

		if (_locationData.InFire) 
		{
            modelPath = modelPath.Replace(".unity3d", "_destroyed.unity3d");
        }
    }

	/// <summary>
	/// For cities the checks run in a fixed order: throne battle, then alliance battle, then
	/// late-teleport enemies, then phantom relation; the first check that returns true ends the
	/// choice. Alliance cities only adjust rdr.
	/// </summary>
	protected void SetUserCityLocation(ref string modelPath)
	{
		if (_locationData.User == null)
			return;
		
		if (_locationData.Type == LocationType.City)
		{
			if (SetUserCityLocationForThroneBattle(ref modelPath))
			{
				return;
			}
			
			if (SetUserCityLocationForAllianceBattle(ref modelPath))
			{
				return;
			}
			
			if (SetCityLocationForKingdomCompetitionLateTeleportEnemies(ref modelPath))
			{
				return;
			}

			// A phantom city in my base kingdom gets "_Comrade". In the throne kingdom that
			// applies only to members of my alliance. A player whose phantom is elsewhere but
			// whose city lies in my kingdom gets "_Alien".
			if (_locationData.User.CityPhantom != null)
			{
				int myKingdomId = CoreBase.Game.User.GetBaseKingdomId();
				if (_locationData.User.CityPhantom.Point.Z == myKingdomId)
				{
					if (DataHelper.IsThroneKingdom(_locationData.Point))
					{
						if (_locationData.User.Alliance != null
							&& CoreBase.Game.User.Alliance != null
							&& _locationData.User.Alliance.Id == CoreBase.Game.User.Alliance.Id)
						{
							modelPath = modelPath.Replace(".unity3d", "_Comrade.unity3d");
						}
					}
					else
					{
						modelPath = modelPath.Replace(".unity3d", "_Comrade.unity3d");
					}
				}
				else if (_locationData.KingdomId == myKingdomId)
				{
					modelPath = modelPath.Replace(".unity3d", "_Alien.unity3d");
				}
			}
		}
		else if (_locationData.Type == LocationType.AllianceCity)
		{
			SetUserClanCityLocation(ref modelPath);
		}
	}
	
	/// <summary>
	/// Once a battle is active this returns true even for a state not listed below, which leaves
	/// the path unchanged and skips the later checks. Alliance members get "_Comrade" only when the
	/// city is outside my base kingdom.
	/// </summary>
	private bool SetUserCityLocationForAllianceBattle(ref string modelPath)
	{
		if (!AllianceBattleHelper.GetSuitable().IsActive())
		{
			return false;
		}
			
		switch (AllianceBattleHelper.GetSuitable().GetUserState(_locationData.User))
		{
			case AllianceBattleHelper.UserState.Enemy:
			{
				modelPath = modelPath.Replace(".unity3d", "_Alien.unity3d");
				break;
			}
			case AllianceBattleHelper.UserState.Alliance:
			{
				if (_locationData.Point.Z != CoreBase.Game.User.GetBaseKingdomId())
				{
					modelPath = modelPath.Replace(".unity3d", "_Comrade.unity3d");
				}
				break;
			}
			case AllianceBattleHelper.UserState.Neutral:
			{
				modelPath = modelPath.Replace(".unity3d", "_Guest.unity3d");
				break;
			}
		}
		
		return true;
	}
	
	/// <summary>
	/// In the throne kingdom, my own city and my alliance's cities get "_Comrade". Other cities
	/// keep the base path, yet true is still returned, so the later checks do not run.
	/// </summary>
	private bool SetUserCityLocationForThroneBattle(ref string modelPath)
	{
		if (!DataHelper.IsThroneKingdom(_locationData))
		{
			return false;
		}
		
		if (_locationData.User.Id == CoreBase.Game.User.Id)
		{
			modelPath = modelPath.Replace(".unity3d", "_Comrade.unity3d");
			return true;
		}
		
		bool myAlliance = _locationData.User.Alliance != null
			&& CoreBase.Game.User.Alliance != null
			&& _locationData.User.Alliance.Id == CoreBase.Game.User.Alliance.Id;
		
		if (myAlliance)
		{
			modelPath = modelPath.Replace(".unity3d", "_Comrade.unity3d");
		}

		return true;
	}
	
	/// <summary>
	/// Marks late-teleport enemies with the "_Yellow" model variant.
	/// </summary>
	private bool SetCityLocationForKingdomCompetitionLateTeleportEnemies(ref string modelPath)
	{
		bool isEnemy = DataHelper.IsKingdomCompetitionLateTeleportUser(_locationData, true);
		if (!isEnemy)
		{
			return false;
		}

		modelPath = modelPath.Replace(".unity3d", "_Yellow.unity3d");
		return true;
	}
	
	/// <summary>
	/// Does nothing while a death animation plays. Offsets fall back to defaults until the new
	/// model supplies its anchors. _skin is stored before the request, so SkinLoadedCallback can
	/// drop any load whose path no longer matches.
	/// </summary>
	public void RequestNewSkin(string modelPath)
	{
		if (_destroyingMonster)
			return;

		_levelOffset = Vector3.zero;
		_bookmarkOffset = _defaultBookmarkOffset;
		_skin = modelPath;
		
        if (_lastModel != null) 
        {
            Destroy(_lastModel);
        }

        KingdomView_v2.Instance.RequestSkin(this, _skin);
    }

	/// <summary>
	/// The type, owner, alliance and level are cached here for the label code. A level of 0 falls
	/// back to the owner's city level: level 0 with owner city level 12 gives 12.
	/// </summary>
	private void PrepareLocationInfo()
	{
		if (_locationData == null)
			return;

		_type = _locationData.Type;

		usr = _locationData.User;
		_level = _locationData.Level;
		ally = usr != null ? usr.Alliance : null;
		allianceCity = _locationData.AllianceCity;

		if (_level == 0 && usr != null)
		{
			_level = usr.CityLevel;
		}
	}
	#endregion
	
	#region Handlers and animation
	/// <summary>
	/// Cells inside the throne or wonder area that are not the wonder itself pass the click to
	/// ClickThroneOrWonder. Other clicks flash the highlight and, after the fade, report the cell.
	/// </summary>
	public void OnClick()
	{
		if (rdr == null)
		{
			return;
		}

		var hasEmbeddedShield = LocationData != null && (LocationData.Type == LocationType.Wonder || LocationData.Type == LocationType.ThroneOfTitans);
		if (!hasEmbeddedShield)
		{
			if (DataHelper.IsThroneArea(_point) || DataHelper.IsWonderArea(_point))
			{
				KingdomView_v2.Instance.ClickThroneOrWonder();
				return;
			}
		}

		Vector3 loc = rdr.gameObject.transform.localPosition;
		// Puts the highlight just in front of the model while it flashes; Init restores the saved
		// position.
		loc.z = -0.0009999999f;
		rdr.gameObject.transform.localPosition = loc;

		KingdomView_v2.ToggleOffMarchTracking();
		
		// PanelManager.Instance.IsPanelOpening == panel that has any open animation included
		// in this case - for the delay between scale animation ended and unloading kingdom view started
		// used to prevent unloading while another panel is opening
		if (PanelManager.Instance.IsPanelOpening)
		{
			return;
		}

		// Stays set until StopPlaying, so a second click during the flash, or during any other
		// panel opening, returns above.
		PanelManager.Instance.IsPanelOpening = true;

		GameObject obj = gameObject;
		if (!obj.activeSelf) 
		{
			obj.SetActive(true);
		}

		if (_clickAnimationCoroutine != null)
		{
			StopCoroutine(_clickAnimationCoroutine);
		}
		
		_clickAnimationCoroutine = StartCoroutine(ClickAnimationCoroutine());
	}
	
	/// <summary>
	/// Plays the dissolve effect once, restarting it if one is running; it does nothing when the
	/// dissolve references are missing.
	/// </summary>
	public void OnClanGunned()
	{
		if (dissolve == null || dissolveAnim == null)
		{
			return;
		}
		
		GameObject obj = gameObject;
		if (!obj.activeSelf) 
		{
			obj.SetActive(true);
		}

		if (_dissolveAnimationCoroutine != null)
		{
			StopCoroutine(_dissolveAnimationCoroutine);
		}
		
		_dissolveAnimationCoroutine = StartCoroutine(DissolveAnimationCoroutine());		
	}

	/// <summary>
	/// The click coroutine is stopped through StopPlaying so that IsPanelOpening is cleared and the
	/// material instance destroyed; a stopped coroutine never reaches its own StopPlaying call.
	/// </summary>
	private void OnDisable()
	{
		_needDestroyMonster = false;

		if (_lastModel != null)
		{
			_lastModel.SetActive(false);
		}

		if (_clickAnimationCoroutine != null)
		{
			StopCoroutine(_clickAnimationCoroutine);
			StopPlaying();
		}

		if (_dissolveAnimationCoroutine != null)
		{
			StopCoroutine(_dissolveAnimationCoroutine);
		}

		ClearUI();

		CoreBase.Game.KingdomManager.MonsterAttacked -= MonsterAttackedHandler;
	}

	/// <summary>
	/// Waits one frame, plays the clip from its start, waits the clip length and hides everything
	/// again.
	/// </summary>
	private IEnumerator DissolveAnimationCoroutine()
	{
		yield return null;

		// Dissolve
		dissolve.SetActive(true);

		dissolveAnim.gameObject.SetActive(true);
		dissolveAnim.enabled = true;
		dissolveAnim.Stop();

		dissolveAnim.Play();

		yield return new WaitForSeconds(dissolveAnim.clip.length);

		dissolveAnim.Stop();
		dissolve.SetActive(false);
		dissolveAnim.gameObject.SetActive(false);
		dissolveAnim.enabled = false; // If enabled at the end of dissolve - everything breaks ))
		
		_dissolveAnimationCoroutine = null;
	}
	
	/// <summary>
	/// Fades the highlight alpha up and then down in steps of 0.1 about every 15 ms; starting from
	/// 0 that is ten steps each way. Only if the world view is still current and no screen change
	/// is under way is the click reported. An empty cell with no bookmark or walls is then hidden.
	/// </summary>
	private IEnumerator ClickAnimationCoroutine()
	{
		yield return null;
		
		rdr.enabled = true;
		if (!_playing)
		{
			if (_sharedMaterial == null && SharedMaterial != null)
			{
				_sharedMaterial = SharedMaterial;
				_sharedMaterial.renderQueue = 4000;
			}
			rdr.sharedMaterial = _sharedMaterial;
		}
		_playing = true;
		
		// Reading material gives this renderer its own material instance; StopPlaying destroys it
		// when it is not the shared one.
		var color = rdr.material.color;
		while (color.a < 1f)
		{
			color.a += 0.1f;
			if (color.a > 1)
			{
				color.a = 1f;
			}

			rdr.material.color = color;
			
			yield return new WaitForSeconds(15 * 1E-3f);
		}
		
		while (color.a > 0f)
		{
			color.a -= 0.1f;
			if (color.a < 0)
			{
				color.a = 0f;
			}

			rdr.material.color = color;

			yield return new WaitForSeconds(15 * 1E-3f);
		}

		StopPlaying();
		
		if (ViewSwitcher.Instance == null || ViewSwitcher.Instance.CurrentViewType != GUILocationType.World || Ngui.gui.Common.ChangeScreenState > 0)
		{
			yield break;
		}

		CoreBase.Log(string.Format("Location clicked. kingdomId:{3} locationId:{0}#{1}, type:{2}",
			_point.X, _point.Y, _type, _point.Z));
		
		CoreBase.Game.KingdomManager.LocationClicked(_point);

		if (_locationData == null && !isBookmark && !HasWalls)
		{
			gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Ends a flash: it clears the coroutine handle and IsPanelOpening, hides rdr, puts the shared
	/// material back and destroys the instance made during the fade.
	/// </summary>
	private void StopPlaying()
	{
		_clickAnimationCoroutine = null;
		
		PanelManager.Instance.IsPanelOpening = false;
		
		if (rdr == null)
		{
			return;
		}
		
		var mat = rdr.material;
		rdr.enabled = false;
		rdr.sharedMaterial = _sharedMaterial;
		if (mat != _sharedMaterial)
		{
			Destroy(mat);
		}
		_playing = false;
	}
	#endregion
	
	#region Update cycle
	/// <summary>
	/// An empty cell with nothing else to show is deactivated, and Update stops running until
	/// SetLocation, UpdateBookmark, UpdateWalls or OnClick turns it on again. Otherwise, while the
	/// view allows UI updates, it animates monsters, checks the dome, moves labels and expires
	/// timers.
	/// </summary>
	private void Update()
	{
		var needDeactivate = IsEmptyLocation;
		needDeactivate &= !isBookmark && _clickAnimationCoroutine == null && !HasWalls;
		needDeactivate &= _dissolveAnimationCoroutine == null && !_destroyingMonster;
		if (needDeactivate)
		{
			gameObject.SetActive(false);
			return;
		}

		if (!KingdomView_v2.Instance.UpdateUI)
		{
			return;
		}

		// Idle poses apply only to a live monster; a dying one keeps its death animation.
		if (_locationData != null && _locationData.Type == LocationType.MonsterPoint && _destroyingMonster == null)
		{
			UpdateMonsterAnimation();
		}
		UpdateDome();
		UpdateUIPosition();
		UpdateLocationTimer();
	}
	
	/// <summary>
	/// The point is replaced by a new Point before the highlight check, and pooled objects and
	/// labels go back to the pools before the object goes away.
	/// </summary>
	private void OnDestroy()
	{
		_point = new Point();
		
		CoreBase.Game.KingdomManager.MonsterAttacked -= MonsterAttackedHandler;
		DisableDome();
		HideGreen();
		ClearUI();
		UpdateNavigationHighlightState();
	}
	#endregion

	#region Green stuff
	/// <summary>
	/// Takes a green marker from the pool once, puts it at MINIMAL_DISTANCE in front of the cell
	/// and scales it to 0.2.
	/// </summary>
	private void ShowGreen()
	{
		if (_greenObject == null)
		{
			_greenObject = _greenPool.Pop();

			Helper.AttachToParent(_greenObject.transform, transform);
			Vector3 loc = _greenObject.transform.localPosition;
			loc.z = MINIMAL_DISTANCE;
			_greenObject.transform.localPosition = loc;
			_greenObject.transform.localScale = new Vector3(0.2f, 0.2f, 0.2f);
		}
	}

	/// <summary>
	/// The field is passed by reference, so PushAndNull both returns the object and clears the
	/// field.
	/// </summary>
	private void HideGreen()
	{
		_greenPool.PushAndNull(ref _greenObject);
	}
	#endregion

	#region Skin stuff
	/// <summary>
	/// Ignores loads for a destroyed instance, a path other than the current _skin, or a cell with
	/// no data. It works on a new copy of the loaded object, sets up the shadow and shield, hands
	/// the copy to ProcessSkinModel and recomputes the label anchors.
	/// </summary>
	public virtual void SkinLoadedCallback(GameObject go, string path)
	{
		if (this == null || path != _skin || _locationData == null)
		{
			return;
		}
		
		go = Instantiate(go);
		
		// The shadow is found by the exact name "Shadow" first, then by any child whose name
		// contains "_plane", ignoring case.
		_shadow = FindDeepChildByName(go.transform, "Shadow");
		if(!_shadow)
			_shadow = FindDeepChildByName(go.transform, "_plane", false);
		if (_shadow)
		{
			Vector3 loc = _shadow.transform.localPosition;
			// Shadow depth varies with the coordinate: for X=5, Y=3 the sum is 1+3=4, so z drops
			// by 1 - 0.4 = 0.6. For non-negative coordinates the drop ranges from 1.0 down to 0.0.
			loc.z -= 1 - (Point.X % 4 + Point.Y % 8) * 0.1f;
			_shadow.transform.localPosition = loc;
			
			Renderer shadowRndr = _shadow.GetComponent<Renderer>();
			if (shadowRndr != null && shadowRndr.sharedMaterial != null && _locationData.Type == LocationType.AllianceCity)
			{
				UpdateClanCityRenderer(shadowRndr);
			}
		}
		
		if(HasEmbeddedShield)
		{
			ProcessWonderSkin(go);
		}
		
		UpdateShadowMaterialForThroneKingdom();
		ProcessSkinModel(go);

		// The monster references of the previous model are cleared here, and
		// UpdateLocationInfoOffset sets them from the new one.
		_monsterTransform = null;
		_monsterAnimation = null;
		
		UpdateLocationInfoOffset();
	}

	/// <summary>
	/// This edits the shadow's shared material, so the change reaches every renderer that uses it.
	/// For throne-kingdom cities the original texture and color are saved in PreparedSkinInfo and
	/// replaced with the snow texture and tint. Other uses of the same skin restore the saved
	/// values and clear them.
	/// </summary>
	private void UpdateShadowMaterialForThroneKingdom()
	{
		if (!_shadow)
		{
			return;
		}

		Renderer shadowRdr = _shadow.GetComponent<Renderer>();
		if (!shadowRdr)
		{
			return;
		}

		if (!shadowRdr.sharedMaterial)
		{
			return;
		}
		shadowRdr.sharedMaterial.renderQueue = 3000;
		
		KingdomView_v2.PreparedSkinInfo skinInfo;
		if (!KingdomView_v2.PreparedSkins.TryGetValue(_skin, out skinInfo))
		{
			return;
		}

		if (_locationData.Type == LocationType.City && _locationData.KingdomId == DataHelper.ThroneKingdomId)
		{
			if (skinInfo.ShadowMainTexture == null)
			{
				Texture2D replaceProjMask = Resources.Load<Texture2D>("ViewPrefabs/GlobalMap/citySnowBackground");
				if (replaceProjMask)
				{
					skinInfo.ShadowMainTexture = shadowRdr.sharedMaterial.GetTexture("_MainTex");
					skinInfo.ShadowMainColor = shadowRdr.sharedMaterial.GetColor("_MainColor");

					shadowRdr.sharedMaterial.SetTexture("_MainTex", replaceProjMask);
					shadowRdr.sharedMaterial.SetColor("_MainColor", ThroneMapShadowColor);
				}
			}
		}
		else if (skinInfo.ShadowMainTexture != null)
		{
			shadowRdr.sharedMaterial.SetTexture("_MainTex", skinInfo.ShadowMainTexture);
			shadowRdr.sharedMaterial.SetColor("_MainColor", skinInfo.ShadowMainColor);
			skinInfo.ShadowMainTexture = null;
		}
	}

	/// <summary>
	/// Returns true, so the counselor check in ProcessSkinModel depends only on type and kind.
	/// </summary>
	private bool IsNotOccult()
	{
		return true;
	}

	/// <summary>
	/// Replaces the current model with the new copy. Counselor particles switch to local simulation
	/// and are cleared so they follow the model. The model is then parented, scaled, placed at the
	/// origin and rotated; alliance cities get extra offset and scale.
	/// </summary>
	protected virtual void ProcessSkinModel(GameObject go)
	{
		if (_lastModel != null)
		{
			Destroy(_lastModel);
		}

		_lastModel = go;

		if (_locationData.Type == LocationType.MonsterPoint
			&& _locationData.LocationKind == LocationKind.Counselor
			&& IsNotOccult())
		{
			ParticleSystem[] partSys = go.GetComponentsInChildren<ParticleSystem>();
			for(int i = 0, cnt = partSys.Length; i < cnt; i++)
			{
				partSys[i].simulationSpace = ParticleSystemSimulationSpace.Local;
				partSys[i].Clear();
			}
		}

		go.transform.parent = transform;
		go.transform.localScale = new Vector3(MODEL_SIZE, MODEL_SIZE, MODEL_SIZE);
		go.transform.localPosition = Vector3.zero;
		go.transform.localRotation = modelRotation;

		if (_locationData.Type == LocationType.AllianceCity)
		{
			ProcessClanCitySkinModel(go);
		}
	}

	/// <summary>
	/// Models without a "Dome" child keep the _shield found earlier, if any.
	/// </summary>
	private void ProcessWonderSkin(GameObject go)
	{
		_shield = go.transform.Find("Dome");
		if (_shield == null)
			return;

		SetPositionWonderSkin();

		ProcessRendererWonderSkin();
	}

	/// <summary>
	/// The shield shows only in the ExactlyDefended state and sits at local z = 1.
	/// </summary>
	protected virtual void SetPositionWonderSkin()
	{
		_shield.gameObject.SetActive(_locationData.WonderState == WonderLocationState.ExactlyDefended);
		
		Vector3 loc = _shield.transform.localPosition;
		loc.z = 1f;
		_shield.transform.localPosition = loc;
	}

	/// <summary>
	/// Sets render queues on every renderer under the shield, including inactive ones. The plane
	/// renderer gets GetDomePlaneRenderQueue, renderers named with "Underline" get one below
	/// GetDomeRenderQueue, and the rest get GetDomeRenderQueue itself: 4000, 4001 and 4002 here
	/// unless a subclass overrides them.
	/// </summary>
	private void ProcessRendererWonderSkin()
	{
		if (!_shield)
		{
			return;
		}
		
		Renderer[] shieldRdrs = _shield.GetComponentsInChildren<Renderer>(true);
		foreach (Renderer rdr in shieldRdrs)
		{
			if (!rdr.sharedMaterial)
			{
				continue;
			}

			if (rdr.name == GetDomePlaneRendererName())
			{
				Shader s = rdr.sharedMaterial.shader;

				rdr.sharedMaterial.shader = null;
				rdr.sharedMaterial.shader = s;

				rdr.sharedMaterial.renderQueue = GetDomePlaneRenderQueue();
			}
			else if (rdr.name.IndexOf("Underline", StringComparison.InvariantCultureIgnoreCase) != -1)
			{
				rdr.sharedMaterial.renderQueue = GetDomeRenderQueue() - 1;
			}
			else
			{
				rdr.sharedMaterial.renderQueue = GetDomeRenderQueue();
			}
		}
	}

	/// <summary>
	/// Searches the root and all descendants, inactive ones included, in the order
	/// GetComponentsInChildren returns them, and returns the first match or null. The match is
	/// either the exact name or a case-insensitive substring.
	/// </summary>
	private static Transform FindDeepChildByName(Transform transform, string name, bool seachFullName = true)
	{
		Transform[] children = transform.GetComponentsInChildren<Transform>(true);
		
		for(int i = 0; i < children.Length; i++)
		{
			string tName = children[i].name;
			bool condi = seachFullName && tName == name;
			condi |= !seachFullName && tName.IndexOf(name, StringComparison.CurrentCultureIgnoreCase) != -1;
			if (condi)
			{
				return children[i];
			}
		}

		return null;
	}

	protected virtual string GetDomePlaneRendererName()
	{
		return "PlaneDome";
	}

	protected virtual int GetDomeRenderQueue()
	{
		return 4002;
	}

	protected virtual int GetDomePlaneRenderQueue()
	{
		return 4000;
	}
	#endregion
	#region Navigation
	/// <summary>
	/// The marker is attached only when this cell is the current navigation highlight; when it is
	/// not, nothing is done here.
	/// </summary>
	public void UpdateNavigationHighlightState()
	{
		bool needHighlight = !_point.IsEmpty && KingdomView_v2.IsNavigationHighlight && KingdomView_v2.NavigationHighlightPoint == _point;
        if (needHighlight)
        {
            if (!_navigationMarker)
            {
                _navigationMarker = NavigationHighlightMarker.Create();
            }
            
            _navigationMarker.Attach(this);
        }
    }
    #endregion

	#region Clan city views
    /// <summary>
    /// Undoes the scale and offset from SetUserClanCityLocation and sends both building effects
    /// back to their pools.
    /// </summary>
    protected void SetClanCityLocation() 
    {
        rdr.gameObject.transform.localScale = Vector3.one * LOCATION_SIZE;
        rdr.gameObject.transform.localPosition = rdrLocalPosition;

        _allianceCityBuildPool.PushAndNull(ref _allianceCityBuild);
        isAllianceCityBuildEnd = false;
        _allianceCityBuildEndPool.PushAndNull(ref _allianceCityBuildEnd);
    }

    /// <summary>
    /// Clears any building effects left over from the previous point.
    /// </summary>
    protected void InitClanCity() 
    {
        _allianceCityBuildPool.PushAndNull(ref _allianceCityBuild);
        isAllianceCityBuildEnd = false;
        _allianceCityBuildEndPool.PushAndNull(ref _allianceCityBuildEnd);
    }

    private void UpdateClanCityRenderer(Renderer shadowRndr)
	{
		shadowRndr.sharedMaterial.renderQueue = 4000;
	}

    /// <summary>
    /// An alliance city doubles the rdr scale and moves it 0.12 right to match the larger model;
    /// the model path is not changed.
    /// </summary>
    protected virtual void SetUserClanCityLocation(ref string modelPath)
    {
        rdr.gameObject.transform.localScale = Vector3.one * 2 * LOCATION_SIZE;
        rdr.gameObject.transform.localPosition = rdrLocalPosition + Vector3.right * 0.12f;
    }

    /// <summary>
    /// Moves the alliance city model 0.11 right and 0.012 up and shrinks it to 0.0009.
    /// </summary>
    protected virtual void ProcessClanCitySkinModel(GameObject go) 
    {
        go.transform.localPosition += Vector3.right * 0.11f;
        go.transform.localPosition += Vector3.up * 0.012f;
        go.transform.localScale = new Vector3(0.0009f, 0.0009f, 0.0009f);
    }
    #endregion
    
    #region Alliance battle
	/// <summary>
	/// True when wall data holds at least one entry; while it does, Update and the click fade keep
	/// an empty cell active.
	/// </summary>
	private bool HasWalls
	{
		get
		{
			return _wallData != null && _wallData.Count > 0;
		}
	}
	
	/// <summary>
	/// Walls are removed before new ones are added, so released walls are back in the pools and can
	/// be popped again within the same call.
	/// </summary>
	private void UpdateWalls()
	{
		RemoveUnusedWalls();
		AddWalls();

		if (HasWalls && !gameObject.activeSelf)
		{
			gameObject.SetActive(true);
		}
	}
	
	/// <summary>
	/// With no wall data every live wall is released; otherwise only keys missing from the new data
	/// are.
	/// </summary>
	private void RemoveUnusedWalls()
	{
		_toRemoveWalls.Clear();
		
		if (_wallData != null)
		{
			foreach (int key in _walls.Keys)
			{
				if (!_wallData.ContainsKey(key))
				{
					_toRemoveWalls.Add(key);
				}
			}
		}
		else
		{
			_toRemoveWalls.AddRange(_walls.Keys);
		}

		foreach (int key in _toRemoveWalls)
		{
			ReleaseWall(key);
		}

		_toRemoveWalls.Clear();
	}
	
	/// <summary>
	/// A wall whose flags changed is released and popped again for its new config, since its
	/// WallType can differ. Every wall then gets a material chosen by whether its key equals the
	/// user's alliance id, which is -1 for users without an alliance.
	/// </summary>
	private void AddWalls()
	{
		if (_wallData == null)
		{
			return;
		}

		int myAllianceId = CoreBase.Game.User.Alliance != null ? CoreBase.Game.User.Alliance.Id : -1;
		foreach (KeyValuePair<int, WallFlags> kvp in _wallData)
		{
			AllianceCityWall wall;
			if (_walls.TryGetValue(kvp.Key, out wall))
			{
				if (wall.WallFlags != kvp.Value)
				{
					ReleaseWall(kvp.Key);
					wall = AddWall(AllianceCityWallConfig.Configs[kvp.Value], kvp.Key);
				}
			}
			else
			{
				wall = AddWall(AllianceCityWallConfig.Configs[kvp.Value], kvp.Key);
			}
			
			wall.SetMaterial(myAllianceId == kvp.Key);
		}
	}
	
	/// <summary>
	/// Pops from the pool of the config's WallType, parents the wall to this cell and records it
	/// under its key.
	/// </summary>
	private AllianceCityWall AddWall(AllianceCityWallConfig config, int key)
	{
		AllianceCityWall wall = _wallPools[config.WallType].Pop();
		Helper.AttachToParent(wall.transform, transform);
		wall.Init(config);

		_walls[key] = wall;
		return wall;
	}
	
	/// <summary>
	/// The pool is found from the wall's current flags, so the wall goes back to the pool of the
	/// type it was popped for.
	/// </summary>
	private void ReleaseWall(int key)
	{
		AllianceCityWall wall = _walls[key];

		AllianceCityWallConfig ac = AllianceCityWallConfig.Configs[wall.WallFlags];
		_wallPools[ac.WallType].Push(wall);

		_walls.Remove(key);
	}
	
	/// <summary>
	/// Takes the dictionary by reference and rebuilds the wall objects at once.
	/// </summary>
	public void SetAllianceWall(Dictionary<int, WallFlags> wallData)
	{
		_wallData = wallData;
		UpdateWalls();
	}
    #endregion

	#region Dome
	/// <summary>
	/// Turns the dome off once the stored end time has passed.
	/// </summary>
	private void UpdateDome()
	{
		if (!_domeEnabled)
		{
			return;
		}

		if (_domeEnd < DateTime.Now)
		{
			DisableDome();
		}
	}

	/// <summary>
	/// An end time already past, missing data or a phantom city turns the dome off. When a dome
	/// already exists, only its end time changes. A new dome is nudged 0.001 toward the camera,
	/// then has local y set to 0, z pulled forward by MINIMAL_DISTANCE and a fixed rotation
	/// applied.
	/// </summary>
	private void EnableDome(DateTime dateTime)
	{
		_domeEnd = dateTime;

		if (_domeEnd < DateTime.Now || _locationData == null || _locationData.Type == LocationType.PhantomCity)
		{
			DisableDome();
			return;
		}

		_domeEnabled = true;

		if (_domeObject != null)
		{
			return;
		}

		_domeObject = _domePool.Pop();
		
		Helper.AttachToParent(_domeObject.transform, transform);
		_domeObject.transform.position += 1E-3f * (Camera.main.transform.position - transform.position).normalized;
		_domeObject.transform.localPosition = new Vector3(_domeObject.transform.localPosition.x, 0, _domeObject.transform.localPosition.z + MINIMAL_DISTANCE);
		_domeObject.transform.localEulerAngles = new Vector3(45, 90, -90);
	}

	public void DisableDome()
	{
		_domeEnabled = false;
		_domePool.PushAndNull(ref _domeObject);
	}
	#endregion
	
	#region Monster
	/// <summary>
	/// Reacts only to attacks on this point while a monster model with a "monstr" transform exists.
	/// </summary>
	private void MonsterAttackedHandler(Point p, float angle, int id)
	{
		if (_monsterTransform == null || p != _point)
		{
			return;
		}
		
		SoundManager.Instance.PlaySoundByName("invaders_fight", "invaders_fight");

		AttackMonster(angle, id);
	}
	
	/// <summary>
	/// Called by name through Invoke once the death animation ends, and finishes what
	/// ShowMonsterDeath put off. An empty cell is cleared and rebound; otherwise the lair model is
	/// requested unless it is already the current skin.
	/// </summary>
	private void DestroyMonster()
	{
		if (!_destroyingMonster)
		{
			return;
		}

		Destroy(_destroyingMonster);
		_destroyingMonster = null;

		if (IsEmptyLocation || IsClanDummyLocation)
		{
			SetEmptyLocation();
			SetClanCityLocation();
			if (Point != null && !IsClanDummyLocation)
			{
			    Init(Point.X, Point.Y, Point.Z);
			}
			return;
		}

		if (_skin == _locationData.LairModel)
		{
			return;
		}

		RequestNewSkin(_locationData.LairModel);
	}

	/// <summary>
	/// A different attacker in the same frame as the last accepted attack, or the next one, is
	/// ignored. Example: id 7 hits at frame 100; id 9 at frame 101 is dropped, id 9 at 102 is
	/// accepted, and id 7 at 101 is accepted.
	/// </summary>
	public void AttackMonster(float angle, int id)
	{
		if (_destroyingMonster != null)
		{
			return;
		}

		int currentFrame = Time.frameCount;

		if (id != _attackerId && _attackedFrame + 1 >= currentFrame)
		{
			return;
		}

		_attackerId = id;
		_attackedFrame = currentFrame;

		if (_monsterAnimation != null)
		{
			_monsterAnimation.Play("attack", PlayMode.StopAll);
		}

		if (_monsterTransform != null)
		{
			_monsterTransform.localRotation = _initialMonsterRotation * GetAttackAdditionalRotation(angle);
		}
	}

	/// <summary>
	/// Converts the attack angle to a yaw: 0 gives -90°, 90 gives -180°.
	/// </summary>
	protected virtual Quaternion GetAttackAdditionalRotation(float angle)
	{
		return Quaternion.Euler(0, -angle-90, 0);
	}

	/// <summary>
	/// Returns to idle from the eleventh frame after the last accepted attack, when frameCount
	/// exceeds _attackedFrame + 10.
	/// </summary>
	private void UpdateMonsterAnimation()
	{
		if (Time.frameCount <= _attackedFrame + 10)
		{
			return;
		}
		
		if (_monsterAnimation != null)
		{
			_monsterAnimation.Play("idle", PlayMode.StopAll);
		}

		if (_monsterTransform != null)
		{
			_monsterTransform.localRotation = _idleMonsterRotation;
		}
	}
	#endregion

	/// <summary>
	/// Without competition info for this monster, the waiter label is requested and false makes
	/// SetLocation stop. With it, the model URL is used and the monster is marked live unless a
	/// death is still playing.
	/// </summary>
	protected virtual bool SetMonsterLocation(ref string modelPath)
	{
		CompetitionMonsterData monsterData = CoreBase.Game.CompetitionsManager.GetMonsterInformation(_locationData.MonsterId, _locationData.MonsterTimeId);
		if (monsterData == null)
		{
		    isWaiter = true;
		    return false;
		}
		
		modelPath = monsterData.ModelUrl;

		_needDestroyMonster = !_destroyingMonster;

		return true;
	}
    
	/// <summary>
	/// A live monster on this cell plays its death first; the lair model becomes the path either
	/// way.
	/// </summary>
	protected void SetLairLocation(ref string modelPath, ref bool delayedInit)
	{
        ShowMonsterDeath(ref delayedInit);

		modelPath = _locationData.LairModel;
	}

    /// <summary>
    /// Moves the current model to _destroyingMonster and schedules DestroyMonster after the death
    /// clip, or after 2 s if there is none. With no model nothing is scheduled and delayedInit
    /// stays false.
    /// </summary>
    protected void ShowMonsterDeath(ref bool delayedInit)
    {
        if (!_needDestroyMonster)
            return;

        _needDestroyMonster = false;
        
        _destroyingMonster = _lastModel;
        _lastModel = null;
        
        float deathLength = 2;

        if (_monsterAnimation != null)
        {
            _monsterAnimation.Play("death", PlayMode.StopAll);

            AnimationState state = _monsterAnimation["death"];
            if (state)
            {
                deathLength = state.length;
            }
        }

        if (_destroyingMonster != null)
        {
            Invoke("DestroyMonster", deathLength);
            delayedInit = true;
        }
    }

    #region Pools
    /// <summary>
    /// Creates every pool once per process and refills them on the first Awake after each Clear.
    /// Each pool loads its prefab from Resources by a fixed path.
    /// </summary>
    private void InitPool()
    {
        if (!poolsInited)
		{
	        poolsInited = true;
	        _cachedPrefabs = new List<GameObject>(19);

			_bookmarkPool = CreateUIPull<LocationUIBookmark>(Resources.Load<GameObject>("ViewPrefabs/GlobalMap/LocationUI/LocationUIBookmark"), BOOKMARK_POOL_SIZE);
			_namePool = CreateUIPull<LocationUIName>(Resources.Load<GameObject>("ViewPrefabs/GlobalMap/LocationUI/LocationUIName"), NAME_POOL_SIZE);
			_wonderNamePool = CreateUIPull<LocationUIWonderName>(Resources.Load<GameObject>("ViewPrefabs/GlobalMap/LocationUI/LocationUIWonderName"), WONDER_NAME_POOL_SIZE);
			_wonderTitlePool = CreateUIPull<LocationUIWonderTitle>(Resources.Load<GameObject>("ViewPrefabs/GlobalMap/LocationUI/LocationUIWonderTitle"), WONDER_NAME_POOL_SIZE);
    
			_monsterNamePool = CreateUIPull<LocationUIMonsterName>(Resources.Load<GameObject>("ViewPrefabs/GlobalMap/LocationUI/LocationUIMonsterName"), NAME_POOL_SIZE);
			_levelPool = CreateUIPull<LocationUILevel>(Resources.Load<GameObject>("ViewPrefabs/GlobalMap/LocationUI/LocationUILevel"), LEVEL_POOL_SIZE);
			_monsterLevelPool = CreateUIPull<LocationUIMonsterLevel>(Resources.Load<GameObject>("ViewPrefabs/GlobalMap/LocationUI/LocationUIMonsterLevel"), LEVEL_POOL_SIZE);
			_locTimerPool = CreateUIPull<LocationUITimer>(Resources.Load<GameObject>("ViewPrefabs/GlobalMap/LocationUI/LocationUITimer"), LEVEL_POOL_SIZE);
			_waiterPool = CreateUIPull<LocationUIWaiter>(Resources.Load<GameObject>("ViewPrefabs/GlobalMap/LocationUI/LocationUIWaiter"), WAITER_POOL_SIZE);
			_emperorPool = CreateUIPull<LocationUIEmperor>(Resources.Load<GameObject>("ViewPrefabs/GlobalMap/LocationUI/LocationUIEmperor"), EMPEROR_POOL_SIZE);

			_domePool = CreateObjectPool(Resources.Load<GameObject>("Effects/Gravity/Dome"), DOME_POOL_SIZE);
			_greenPool = CreateObjectPool(Resources.Load<GameObject>("ViewPrefabs/GlobalMap/Green"), GREEN_POOL_SIZE);

			// The prefab path ends in "Wall" plus the enum name, so WallType.Corner loads
			// ".../WallCorner".
			foreach (WallType wallType in Enum.GetValues(typeof(WallType)))
			{
				_wallPools[wallType] = CreateComponentPool<AllianceCityWall>(Resources.Load<GameObject>("ViewPrefabs/GlobalMap/AllianceCityWall/Wall" + wallType),
					WallPoolSizes[wallType]);
			}

			_allianceCityNamePool = CreateUIPull<LocationUIAllianceCityName>(Resources.Load<GameObject>("ViewPrefabs/GlobalMap/LocationUI/LocationUIAllianceCityName"), ALLIANCE_CITY_NAME_POOL_SIZE);
			_allianceCityBuildPool = CreateObjectPool(Resources.Load<GameObject>("ViewPrefabs/GlobalMap/AllianceCityBuilding"), ALLIANCE_CITY_BUILD_POOL_SIZE);
			_allianceCityBuildEndPool = CreateObjectPool(Resources.Load<GameObject>("ViewPrefabs/GlobalMap/AllianceCityBuilding_end"), ALLIANCE_CITY_BUILD_POOL_SIZE);
		}

        if (needPreparePool)
		{ 
			needPreparePool = false;
			
			_bookmarkPool.Prepare(BOOKMARK_POOL_SIZE);
			_namePool.Prepare(NAME_POOL_SIZE);
			_monsterNamePool.Prepare(NAME_POOL_SIZE);
			_levelPool.Prepare(LEVEL_POOL_SIZE);
			_monsterLevelPool.Prepare(LEVEL_POOL_SIZE);
			_locTimerPool.Prepare(LEVEL_POOL_SIZE);
   
			_domePool.Prepare(DOME_POOL_SIZE);
			_greenPool.Prepare(GREEN_POOL_SIZE);
			_waiterPool.Prepare(WAITER_POOL_SIZE);
			_wonderNamePool.Prepare(WONDER_NAME_POOL_SIZE);
			_wonderTitlePool.Prepare(WONDER_NAME_POOL_SIZE);

			foreach (var kvp in _wallPools)
			{
				kvp.Value.Prepare(WallPoolSizes[kvp.Key]);
			}

			_allianceCityNamePool.Prepare(ALLIANCE_CITY_NAME_POOL_SIZE);
			_allianceCityBuildPool.Prepare(ALLIANCE_CITY_BUILD_POOL_SIZE);
			_allianceCityBuildEndPool.Prepare(ALLIANCE_CITY_BUILD_END_POOL_SIZE);
		}
	}

    /// <summary>
    /// The four delegates hide an item and park it under KingdomView_v2.Instance.Pool, show it
    /// again, make a new one from the prefab with its T component, and destroy its GameObject.
    /// </summary>
    private static PoolHelper<T> CreateComponentPool<T>(GameObject prefab, int poolSize) where T : Component
    {
		_cachedPrefabs.Add(prefab);

        return new PoolHelper<T>(
            t =>
            {
                t.gameObject.SetActive(false);
                Helper.AttachToParent(t.transform, KingdomView_v2.Instance.Pool);
            },
            t =>
            {
                t.gameObject.SetActive(true);
            },
            () =>
            {
                GameObject go = Instantiate(prefab);
                return go.GetComponent<T>();
            },
            t => Destroy(t.gameObject),
            poolSize);
    }

    private static PoolHelper<GameObject> CreateObjectPool(GameObject prefab, int poolSize)
    {
		_cachedPrefabs.Add(prefab);

        return new PoolHelper<GameObject>(
            obj =>
            {
                obj.SetActive(false);
                Helper.AttachToParent(obj.transform, KingdomView_v2.Instance.Pool);
            },
            obj =>
            {
                obj.SetActive(true);
            },
            () => Instantiate(prefab),
            Destroy,
            poolSize);
    }

    /// <summary>
    /// The delegates clear a label's data and hide it, or show it again. New labels are parented to
    /// LocationUIController.Panel at unit scale, and a missing prefab yields default(T).
    /// </summary>
    private static PoolHelper<T> CreateUIPull<T>(GameObject prefab, int poolSize) where T : LocationUIBase
    {
		_cachedPrefabs.Add(prefab);

        return new PoolHelper<T>(
            t =>
            {
                t.ClearData();
                t.gameObject.SetActive(false);
            },
            t =>
            {
                t.gameObject.SetActive(true);
            },
            () =>
            {
                if (!prefab)
                    return default(T);

                GameObject go = Instantiate(prefab);
                go.transform.parent = LocationUIController.Panel.transform;
                go.transform.localScale = Vector3.one;
                return go.GetComponent<T>();
            },
            t => Destroy(t.gameObject),
            poolSize);
    }

    /// <summary>
    /// Static: empties the shared pools for all instances. The next Awake then runs Prepare again.
    /// </summary>
    public static void Clear()
    {
        if (poolsInited)
		{
        	_bookmarkPool.Clear();
			_namePool.Clear();
			_levelPool.Clear();
			_domePool.Clear();
			_greenPool.Clear();
			_monsterLevelPool.Clear();
			_monsterNamePool.Clear();
			_locTimerPool.Clear();
			_wonderNamePool.Clear();
			_wonderTitlePool.Clear();
			_waiterPool.Clear();
			_emperorPool.Clear();

			foreach (var _wallPool in _wallPools)
			{
				_wallPool.Value.Clear();
			}

			_allianceCityNamePool.Clear();
			_allianceCityBuildPool.Clear();
		}
        
	   // PoolHelper<T> can say pool is not created, so recreate pool next time even if poolsInited == true
		needPreparePool = true;
    }
    #endregion

    #region UI
    /// <summary>
    /// Returns every label to its pool and clears all the visibility flags. With false the bookmark
    /// widget and flag are kept.
    /// </summary>
    private void ClearUI(bool clearBookmark = true)
    {
		if(clearBookmark)
		{
			_bookmarkPool.PushAndNull(ref _bookmarkUI);
		}
        _levelPool.PushAndNull(ref _levelUI);
        _namePool.PushAndNull(ref _nameUI);
        _wonderNamePool.PushAndNull(ref _wonderUI);
        _wonderTitlePool.PushAndNull(ref _wonderTitleUI);
        _monsterNamePool.PushAndNull(ref _monsterNameUI);
        _monsterLevelPool.PushAndNull(ref _monsterLevelUI);
        _waiterPool.PushAndNull(ref _waiter);
        _emperorPool.PushAndNull(ref _emperorUI);
		_allianceCityNamePool.PushAndNull(ref _allianceCityUI);
		isAllianceCity = false;
	    isAllianceCityBuild = false;
        _locTimerPool.PushAndNull(ref _timerUI);

		if(clearBookmark)
		{
			isBookmark = false;
		}
        isName = false;
        isLevel = false;
        isMonster = false;
        isTimer = false;
        isWonder = false;
		isWonderTitle = false;
		isWaiter = false;
		isEmperor = false;
    }

    /// <summary>
    /// Visible unless the anchor is right of maxHOffset, outside the vertical range, or left of the
    /// extended left edge. A wonder title widens the vertical range by a quarter of the screen
    /// height. An alliance city moves the left edge out by width × max((MaximumZoom − distance) ×
    /// 0.7, 0.4): at width 1000, zoom 3 and distance 2 that is 700 px.
    /// </summary>
    protected bool IsNameVisible(Vector3 nameUIPosition)
    {
	    float allianceCityDelta = 0f;
	    float wonderTitleHeightDelta = isWonderTitle ? Screen.height * 0.25f : 0f;
	    
	    bool isWindowVisible = nameUIPosition.x > maxHOffset ||
		    nameUIPosition.y < minVOffset - wonderTitleHeightDelta ||
		    nameUIPosition.y > maxVOffset + wonderTitleHeightDelta;
	    
	    allianceCityDelta = isAllianceCity ? Screen.width * Mathf.Max((KingdomView_v2.Instance.MaximumZoom - CameraHelper.Instance.CameraDistance) * 0.7f, 0.4f) : 0f;
	    
	    isWindowVisible = isWindowVisible || nameUIPosition.x < minHOffset - allianceCityDelta;

	    return !isWindowVisible;
    }

    /// <summary>
    /// Checks only the horizontal axis: the bookmark counts as visible while its x lies within half
    /// its widget width, scaled by Screen.width/768, of the range 0 to 768.
    /// </summary>
    protected virtual bool IsBookmarkVisible()
    {
	    if (!isBookmark || _bookmarkUI == null)
	    {
		    return false;
	    }

		var nameUIPosition = Camera.main.WorldToScreenPoint(_localToWorldMatrix.MultiplyPoint3x4(_bookmarkOffset));
		Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(_bookmarkUI.transform);
		float hOffset = bounds.size.x / 2;
		hOffset *= Screen.width / 768.0f;
		
		bool isWindowVisible = nameUIPosition.x < -hOffset || nameUIPosition.x > 768 + hOffset;

		return !isWindowVisible ;
    }

    /// <summary>
    /// Runs only when some label flag is set. If neither the name anchor nor the bookmark is on
    /// screen, every existing label is hidden, since the labels live under the NGUI panel and not
    /// under this object. Otherwise the helpers create or show their labels and move them.
    /// </summary>
    private void UpdateUIPosition()
    {
	    if (!Camera.main)
	    {
		    return;
	    }
	    
	    bool needWorking = isBookmark || isName || isLevel || isMonster || isTimer || isWonder || isWonderTitle || isWaiter;
	    needWorking |= isAllianceCity || isAllianceCityBuild;
	    if(!needWorking)
	    {
		    return;
	    }

	    _localToWorldMatrix = _cachedTransform.localToWorldMatrix;
		Vector3 nameUIPosition = Camera.main.WorldToScreenPoint(_localToWorldMatrix.MultiplyPoint3x4(_nameOffset));

	    // invisible check, prefab stay in nguiObject and if not disabled here, stay active opened (animation)
		if (!IsNameVisible(nameUIPosition) && !IsBookmarkVisible())
		{
			if (_bookmarkUI != null && _bookmarkUI.gameObject.activeSelf)
			{
				_bookmarkUI.gameObject.SetActive(false);
			}

			if (_nameUI != null && _nameUI.gameObject.activeSelf)
			{
				_nameUI.gameObject.SetActive(false);
			}

			if (_monsterNameUI != null && _monsterNameUI.gameObject.activeSelf)
			{
				_monsterNameUI.gameObject.SetActive(false);
			}

			if (_monsterLevelUI != null && _monsterLevelUI.gameObject.activeSelf)
			{
				_monsterLevelUI.gameObject.SetActive(false);
			}

			if (_levelUI != null && _levelUI.gameObject.activeSelf)
			{
				_levelUI.gameObject.SetActive(false);
			}

			if (_timerUI != null && _timerUI.gameObject.activeSelf)
			{
				_timerUI.gameObject.SetActive(false);
			}

			if (_wonderUI != null && _wonderUI.gameObject.activeSelf)
			{
				_wonderUI.gameObject.SetActive(false);
			}
			
			if (_wonderTitleUI != null && _wonderTitleUI.gameObject.activeSelf)
			{
				_wonderTitleUI.gameObject.SetActive(false);
			}

			if (_waiter != null && _waiter.gameObject.activeSelf)
			{
				_waiter.gameObject.SetActive(false);
			}

			if (_emperorUI != null && _emperorUI.gameObject.activeSelf)
			{
				_emperorUI.gameObject.SetActive(false);
			}

			if (_allianceCityUI != null && _allianceCityUI.gameObject.activeSelf)
			{
				_allianceCityUI.gameObject.SetActive(false);
			}

			return;
		}

	    // A squared shift of 0.05 is about 0.22 px, so only real camera or object movement
	    // repositions the labels.
	    bool updatePos = _forceUpdateUIPos || (nameUIPosition - _oldUIPos).sqrMagnitude > 0.05f || ForceUIUpdate;
	    _forceUpdateUIPos = false;
	        
	    if (updatePos)
		{
			_oldUIPos = nameUIPosition;
		}
	   
		// Each helper sets this when it has just popped or re-shown its widget, so that widget
		// gets placed even without movement; most helpers reset it to false on exit.
		bool forceUpdatePos = false;

		UpdateUIBookmarkPosition(ref forceUpdatePos, updatePos);
		UpdateUINamePosition(ref forceUpdatePos, updatePos, nameUIPosition);
		UpdateUIMonsterPosition(ref forceUpdatePos, updatePos, nameUIPosition);
		UpdateUITimerPosition(ref forceUpdatePos, updatePos, nameUIPosition);
		UpdateUILevelPosition(ref forceUpdatePos, updatePos);
        UpdateUIEmperorPosition(ref forceUpdatePos, updatePos);
		UpdateUIWonderPosition(ref forceUpdatePos, updatePos);
		UpdateUIWonderTitlePosition(ref forceUpdatePos, updatePos);
		UpdateUIWaiterPosition(ref forceUpdatePos, updatePos);
		UpdateUIAllianceCityNamePosition(ref forceUpdatePos, updatePos);
    }

	private void UpdateUIBookmarkPosition(ref bool forceUpdatePos, bool updatePos)
	{
		if (!isBookmark)
		{
			return;
		}

		if (_bookmarkUI == null)
		{
			_bookmarkUI = _bookmarkPool.Pop();
			_bookmarkUI.SetBookmark(bookmarkType);
			forceUpdatePos = true;
		}
		else if (!_bookmarkUI.gameObject.activeSelf)
		{
			_bookmarkUI.gameObject.SetActive(true);
			forceUpdatePos = true;
		}

		if (forceUpdatePos || updatePos)
		{
			// Uses the world position plus the offset, not the cached matrix, before projecting to
			// the screen.
			var pos = _cachedTransform.position + _bookmarkOffset;
			Vector3 npos = Camera.main.WorldToScreenPoint(pos);
			_bookmarkUI.UpdatePosition(npos);
		}

		forceUpdatePos = false;
	}

	private void UpdateUINamePosition(ref bool forceUpdatePos, bool updatePos, Vector3 nameUIPosition)
	{
		if (!isName)
		{
		    return;
		}
			
		if (_nameUI == null)
		{
			_nameUI = _namePool.Pop();
			_nameUI.Init(usr, ally);
			forceUpdatePos = true;
		}
		else if (!_nameUI.gameObject.activeSelf)
		{
			_nameUI.gameObject.SetActive(true);
			forceUpdatePos = true;
		}
			
		if (forceUpdatePos || updatePos)
		{
			_nameUI.UpdatePosition(nameUIPosition);
		}

		forceUpdatePos = false;
	}
	
    private void UpdateUIAllianceCityNamePosition(ref bool forceUpdatePos, bool updatePos)
    {
        if (!isAllianceCity)
        {
            return;
        }
        
        if (_allianceCityUI == null)
        {
            _allianceCityUI = _allianceCityNamePool.Pop();
            _allianceCityUI.Init(_locationData);
            forceUpdatePos = true;
        }
        else if (!_allianceCityUI.gameObject.activeSelf)
        {
            _allianceCityUI.gameObject.SetActive(true);
            forceUpdatePos = true;
        }

        if (forceUpdatePos || updatePos)
        {
	        var pos = _cachedTransform.position + _allianceCityNameOffset;
	        Vector3 npos = Camera.main.WorldToScreenPoint(pos);
	        _allianceCityUI.UpdatePosition(npos);
        }

        forceUpdatePos = false;
    }

	/// <summary>
	/// The monster name and level widgets are popped and shown together; the name sits at the name
	/// anchor and the level at _levelOffset.
	/// </summary>
	private void UpdateUIMonsterPosition(ref bool forceUpdatePos, bool updatePos, Vector3 nameUIPosition)
	{
	    if (!isMonster) 
	    {
	        return;
	    }

	    if (_monsterNameUI == null)
	    {
	        _monsterNameUI = _monsterNamePool.Pop();
	        _monsterNameUI.Init(_locationData);

			_monsterLevelUI = _monsterLevelPool.Pop();
	        _monsterLevelUI.Init(_level, _locationData);

			forceUpdatePos = true;
	    }
		else if (!_monsterNameUI.gameObject.activeSelf)
	    {
	        _monsterNameUI.gameObject.SetActive(true);
	        _monsterLevelUI.gameObject.SetActive(true);
	        forceUpdatePos = true;
		}

		if(forceUpdatePos || updatePos)
		{
			_monsterNameUI.UpdatePosition(nameUIPosition);

			var pos = _cachedTransform.position + _levelOffset;
			Vector3 npos = Camera.main.WorldToScreenPoint(pos);
			_monsterLevelUI.UpdatePosition(npos);
		}

	    forceUpdatePos = false;
	}

	private void UpdateUITimerPosition(ref bool forceUpdatePos, bool updatePos, Vector3 nameUIPosition)
	{
	    if (!isTimer) 
		{
			return;
		}

		if(_timerUI == null)
	    {
			_timerUI = _locTimerPool.Pop();
			_timerUI.Init(_locationData);
			forceUpdatePos = true;
		}
		else if (!_timerUI.gameObject.activeSelf)
		{
			_timerUI.gameObject.SetActive(true);
			forceUpdatePos = true;
		}

		if(forceUpdatePos || updatePos)
		{
			_timerUI.UpdatePosition(nameUIPosition);
		}

		forceUpdatePos = false;
	}

	/// <summary>
	/// Scales the crown by 1.5 × MinimumZoom / CameraDistance: with a minimum of 1 and distance 2
	/// it gets 0.75.
	/// </summary>
	private void UpdateUIEmperorPosition(ref bool forceUpdatePos, bool updatePos)
	{
	    if (!isEmperor)
	    {
		    return;
	    }

		if(_emperorUI == null)
	    {
		    _emperorUI = _emperorPool.Pop();
		    forceUpdatePos = true;
		}
		else if (!_emperorUI.gameObject.activeSelf)
		{
			_emperorUI.gameObject.SetActive(true);
			forceUpdatePos = true;
		}

		if (forceUpdatePos || updatePos)
		{
			float minimumZoom = KingdomView_v2.Instance.MinimumZoom;
			float zoom = minimumZoom / CameraHelper.Instance.CameraDistance;
			
			var pos = _cachedTransform.position + _emperorOffset;
			Vector3 npos = Camera.main.WorldToScreenPoint(pos);
			_emperorUI.UpdatePosition(npos);
			_emperorUI.transform.localScale = Vector3.one * 1.5f * zoom;
		}
	}

	/// <summary>
	/// No level label is created while a death animation plays.
	/// </summary>
	private void UpdateUILevelPosition(ref bool forceUpdatePos, bool updatePos)
	{
		if (!isLevel || _destroyingMonster != null)
		{
			return;
		}

		if(_levelUI == null)
		{
			_levelUI = _levelPool.Pop();
			_levelUI.Init(_level, locationType, _locationData.Point.Y);
			forceUpdatePos = true;
		}
		else if (!_levelUI.gameObject.activeSelf)
		{
			_levelUI.gameObject.SetActive(true);
			forceUpdatePos = true;
		}

		if(forceUpdatePos || updatePos)
		{
			var pos = _cachedTransform.position + _levelOffset;
			Vector3 npos = Camera.main.WorldToScreenPoint(pos);
			_levelUI.UpdatePosition(npos);
		}
	}

	private void UpdateUIWonderPosition(ref bool forceUpdatePos, bool updatePos)
	{
	    if (!this.isWonder)
	    {
		    return;
	    }

		if(_wonderUI == null)
	    {
			_wonderUI = _wonderNamePool.Pop();
			_wonderUI.Init(usr, ally);
			forceUpdatePos = true;
		}
		else if (!_wonderUI.gameObject.activeSelf)
		{
			_wonderUI.gameObject.SetActive(true);
			forceUpdatePos = true;
		}

		if(forceUpdatePos || updatePos)
		{
			var pos = _cachedTransform.position + _wonderNameOffset;
			Vector3 npos = Camera.main.WorldToScreenPoint(pos);
			_wonderUI.UpdatePosition(npos);
		}

		forceUpdatePos = false;
	}

	/// <summary>
	/// Height correction is 0.5625 divided by the screen aspect, 0.316 at 1920×1080. It is halved
	/// at the top of the screen and kept whole at the bottom, then multiplied by 2/CameraDistance.
	/// The throne or wonder offset is added after that scaling.
	/// </summary>
	private void UpdateUIWonderTitlePosition(ref bool forceUpdatePos, bool updatePos)
	{
		if (!isWonderTitle)
		{
			return;
		}

		if (_wonderTitleUI == null)
		{
			_wonderTitleUI = _wonderTitlePool.Pop();
			_wonderTitleUI.Init(_locationData);
			forceUpdatePos = true;
		}
		else if (!_wonderTitleUI.gameObject.activeSelf)
		{
			_wonderTitleUI.gameObject.SetActive(true);
			forceUpdatePos = true;
		}

		if (forceUpdatePos || updatePos)
		{
			const float BackgroundImageRatio = 0.5625f;
			float screenBackgroundRatio = BackgroundImageRatio / ((float)Screen.width / Screen.height);
			
			var pos = _cachedTransform.position + _wonderNameOffset;
			var npos = Camera.main.WorldToScreenPoint(pos);
			float screenScale = screenBackgroundRatio * (0.5f + 0.5f * Mathf.Clamp01(1 - npos.y / Screen.height));
			if (CameraHelper.Instance)
			{
				screenScale *= 2f / CameraHelper.Instance.CameraDistance;
			}

			_wonderTitleUI.UpdatePosition(npos);
			_wonderTitleUI.transform.localPosition += (_type == LocationType.ThroneOfTitans ? _throneTitleGlobalOffset : _wonderTitleGlobalOffset) * screenScale;
		}

		forceUpdatePos = false;
	}

	/// <summary>
	/// The waiter icon sits at the cell's own screen position.
	/// </summary>
	private void UpdateUIWaiterPosition(ref bool forceUpdatePos, bool updatePos)
	{
	    if (!isWaiter)
	    {
		    return;
	    }

		if(_waiter == null)
	    {			
			_waiter = _waiterPool.Pop();
			forceUpdatePos = true;
		}
		else if (!_waiter.gameObject.activeSelf)
		{
			_waiter.gameObject.SetActive(true);
			forceUpdatePos = true;
		}

		if(forceUpdatePos || updatePos)
		{
			var pos = _cachedTransform.position;
			Vector3 npos = Camera.main.WorldToScreenPoint(pos);
			if (_waiter != null)
			{
				_waiter.UpdatePosition(npos);
			}
		}

		forceUpdatePos = false;
	}

    /// <summary>
    /// The crown is shown only on a city whose owner is the current emperor; otherwise the widget
    /// goes back to the pool.
    /// </summary>
    private void InitEmperorUI()
    {
        if (_locationData == null)
        {
            return;
        }
        
        if (_locationData.Type != LocationType.City || DataHelper.Emperor == null || _locationData.User == null || DataHelper.Emperor.User.Id != _locationData.User.Id)
        {
            _emperorPool.PushAndNull(ref _emperorUI);
            isEmperor = false;
        }
        else
        {
            isEmperor = true;
        }
    }

	/// <summary>
	/// Works out which labels this data needs. Labels that already exist get the new data at once,
	/// unneeded ones return to their pools, and missing ones are created later by UpdateUIPosition.
	/// </summary>
	private void InitNameAndLevelUI()
	{
		InitEmperorUI();
		if (_locationData == null)
		{
			return;
		}
		
	    isLevel = _level > 0 && _type != LocationType.MonsterPoint;
	    locationType = LocationUILevel.IconType.None;
	    
	    // A phantom city shows a level only to its owner and never shows a name.
	    if (_locationData.Type == LocationType.PhantomCity)
	    {
			if (_locationData.User.Id != CoreBase.Game.User.Id)
			{
				isLevel = false;
				_levelPool.PushAndNull(ref _levelUI);
			}
			
		    isName = false;
	        _namePool.PushAndNull(ref _nameUI);
	    }

		// Icon flags are combined with |=: a non-city gets BossMonstr or LairRes, and the owner
		// relation below adds one more flag, so an enemy-held lair gets LairRes|Enemy.
		if (_locationData.Type != LocationType.City && _locationData.Type != LocationType.AllianceCity)
	    {
			locationType |= DataHelper.IsBossMonsterResourceLocation(_locationData)
				? LocationUILevel.IconType.BossMonstr
				: LocationUILevel.IconType.LairRes;
		}

        isMonster = _type == LocationType.MonsterPoint;
        if (isMonster)
	    {
            if (_monsterNameUI != null)
            {
                _monsterNameUI.Init(_locationData);
            }

            if (_monsterLevelUI != null)
            {
                _monsterLevelUI.Init(_level, _locationData);
            }
        }
        else
        {
            _monsterNamePool.PushAndNull(ref _monsterNameUI);

            _monsterLevelPool.PushAndNull(ref _monsterLevelUI);
        }

        // Gold mines, special revenge points and boss resource points show a timer;
        // UpdateLocationTimer removes it when time runs out.
        if (_type == LocationType.GoldMine || DataHelper.IsSpecialRevengeLocation(_locationData) || DataHelper.IsBossMonsterResourceLocation(_locationData))
	    {
            if (_timerUI != null)
            {
                _timerUI.Init(_locationData);
            }

		    isTimer = true;
	    }
	    else
	    {
		    isTimer = false;
	        _locTimerPool.PushAndNull(ref _timerUI);
		}

		if (usr != null)
		{
			User me = CoreBase.Game.User;

			if (usr.Id == me.Id && _locationData.Type != LocationType.AllianceCity)
			{
				locationType |= LocationUILevel.IconType.Me;
			}
			else
			{
				var myAlliance = me.Alliance;

				if (ally != null && ally.Id != 0 && myAlliance != null)
				{
					if (ally.Id == myAlliance.Id)
					{
						locationType |= LocationUILevel.IconType.Ally;
					}
					else
					{
						locationType |= LocationUILevel.IconType.Enemy;
					}
				}
				else
				{
					locationType |= LocationUILevel.IconType.Enemy;
				}
			}

			isName = _locationData.Type == LocationType.City;
			if (isName && _nameUI != null)
			{
				_nameUI.Init(usr, ally);
			}
		}
		else
		{
			isName = false;
			_namePool.PushAndNull(ref _nameUI);
		}

		// Empty types without a name drop the level and return here, skipping the wonder, alliance
		// city, title and waiter steps.
		if ((_locationData.Type == LocationType.VisiblePoint || _locationData.Type == LocationType.Void) 
			&& !isName)
		{
		    isLevel = false;
			_levelPool.PushAndNull(ref _levelUI);
			return;
	    }
		else
		{
			if (_levelUI != null)
			{
				_levelUI.Init(_level, locationType, LocationData.Point.Y);
			}
		}

		switch (_type)
		{
		    case LocationType.Wonder:
			    isWonder = ally != null && _locationData.WonderState != WonderLocationState.NotCaptured;
				break;
		    // On the throne the wonder label shows the emperor; usr is replaced by that user, so
		    // later Init calls for the name use the emperor.
		    case LocationType.ThroneOfTitans:
				IUser emperor = DataHelper.EmperorUser;
				isWonder = emperor != null;
				if (isWonder)
				{
					usr = emperor;
				}
				break;
		}

		if (isWonder && _wonderUI != null)
		{
		    _wonderUI.Init(usr, ally);
		}

		if (!isWonder)
		{
			_wonderNamePool.PushAndNull(ref _wonderUI);
		}
        
        // A building effect shows while the city is InConstruction. On the change from building to
        // done, an end effect shows for 1.8 s; the callback checks isAllianceCityBuildEnd, so a
        // reset made in between keeps it from pushing anything.
        if (allianceCity != null)
        {
            isAllianceCity = _locationData.Type == LocationType.AllianceCity;
            if (isAllianceCity && _allianceCityUI != null)
            {
                _allianceCityUI.Init(_locationData);
            }
            
	        bool isAllianceCityBuildOld = isAllianceCityBuild;
	        isAllianceCityBuild = isAllianceCity && allianceCity.Status == AllianceCityStatus.InConstruction;
	        
	        if(isAllianceCityBuild)
	        {
		        if (_allianceCityBuild == null)
		        {
			        _allianceCityBuild = _allianceCityBuildPool.Pop();
			        Helper.AttachToParent(_allianceCityBuild.transform, transform);
			        _allianceCityBuild.transform.localPosition = new Vector3(0.12f, -0.2f, -0.19f);
		        }
	        }
	        else
	        {
		        _allianceCityBuildPool.PushAndNull(ref _allianceCityBuild);
	        }

	        if (isAllianceCityBuildOld && !isAllianceCityBuild)
		        {
			        isAllianceCityBuildEnd = true;
			        _allianceCityBuildEnd = _allianceCityBuildEndPool.Pop();
			        Helper.AttachToParent(_allianceCityBuildEnd.transform, transform);
			        _allianceCityBuildEnd.transform.localPosition = new Vector3(0.12f, -0.2f, -0.19f);

		        Helper.Wait(1.8f, delegate
		        {
			        if (!isAllianceCityBuildEnd)
			        {
				        return;
			        }
			        
			        _allianceCityBuildEndPool.PushAndNull(ref _allianceCityBuildEnd);
			        isAllianceCityBuildEnd = false;
		        });
	        }
            else if (!isAllianceCityBuildEnd || isAllianceCityBuild)
		        {
			        isAllianceCityBuildEnd = false;
					_allianceCityBuildEndPool.PushAndNull(ref _allianceCityBuildEnd);
		        }
        }
        else
        {
            isAllianceCity = false;
	        _allianceCityNamePool.PushAndNull(ref _allianceCityUI);
	        isAllianceCityBuild = false;
	        _allianceCityBuildPool.PushAndNull(ref _allianceCityBuild);
			isAllianceCityBuildEnd = false;
			_allianceCityBuildEndPool.PushAndNull(ref _allianceCityBuildEnd);
        }

        isWonderTitle = _locationData.Type == LocationType.Wonder || _locationData.Type == LocationType.ThroneOfTitans;
		if (isWonderTitle && _wonderTitleUI != null)
		{
			_wonderTitleUI.Init(_locationData);
		}

		// The waiter is kept only while isWaiter is set.
		if (!isWaiter)
		{
			_waiterPool.PushAndNull(ref _waiter);
		}
	}

    /// <summary>
    /// Shows the bookmark flag when DataHelper has a bookmark for this point, turning the object on
    /// so Update can place it; otherwise the widget is released.
    /// </summary>
    public void UpdateBookmark()
    {
        if (_point == null)
        {
            isBookmark = false;
            _bookmarkPool.PushAndNull(ref _bookmarkUI);
            return;
        }

        BookmarkData bd = DataHelper.GetBookmark(_point);
        if (bd == null)
        {
            isBookmark = false;
            _bookmarkPool.PushAndNull(ref _bookmarkUI);
            return;
        }

        if (!gameObject.activeSelf)
        {
            gameObject.SetActive(true);
        }

        bookmarkType = bd.Type;
        isBookmark = true;

        if (_bookmarkUI != null)
        {
            _bookmarkUI.SetBookmark(bookmarkType);
        }
    }

    /// <summary>
    /// Drops the timer once GoldMineKbLeftTime falls to 1 or less; this field is read for every
    /// timer type.
    /// </summary>
    private void UpdateLocationTimer()
    {
	    if (!isTimer)
	    {
		    return;
	    }

	    if (_locationData.GoldMineKbLeftTime > 1)
	    {
		    return;
	    }

	    isTimer = false;
	    if(_timerUI && _timerUI.gameObject)
		{
			_timerUI.gameObject.SetActive(false);
		}

	    _locTimerPool.PushAndNull(ref _timerUI);
	}
	#endregion
	
    /// <summary>
    /// Reads the anchor children "lvl", "flag" and "monstr" of the model. Offsets are stored as
    /// world-space differences from the cell. Missing anchors fall back to defaults and log a
    /// warning.
    /// </summary>
    public void UpdateLocationInfoOffset()
    {
		_forceUpdateUIPos = true;
	    
        if (_lastModel == null)
        {
            _levelOffset = Vector3.zero;
            _bookmarkOffset = _defaultBookmarkOffset;
            return; 
        }

		Transform tr = _lastModel.transform;

        Transform levelTransform = tr.Find("lvl");
        if (levelTransform != null)
        {
            _levelOffset = levelTransform.position - _cachedTransform.position;
        }
        else
        {
            _levelOffset = Vector3.zero;
	        CoreBase.LogWarning("No level pivot:" + (_skin ?? string.Empty));
        }

        Transform tr1 = tr.Find("flag");
        if (tr1 != null)
        {
            _bookmarkOffset = tr1.position - _cachedTransform.position;
        }
        else
        {
            _bookmarkOffset = _defaultBookmarkOffset;
	        CoreBase.LogWarning("No flag pivot:" + (_skin ?? string.Empty));
        }

        // A monster that is not a direct child is looked for under the Animation's transform. The
        // rotations then undo that transform's local rotation: for (0,90,0), idle becomes the idle
        // constant times Euler(0,-90,0).
        _monsterTransform = tr.Find("monstr");

        Animation monsterAnimation = tr.gameObject.GetComponentInChildren<Animation>();
        if (monsterAnimation != null)
        {
            _monsterAnimation = monsterAnimation;

            if(_monsterTransform == null)
            {
                _monsterTransform = _monsterAnimation.transform.Find("monstr");

                _idleMonsterRotation = _idleMonsterRotationConst * Quaternion.Euler(Quaternion.identity.eulerAngles - _monsterAnimation.transform.localRotation.eulerAngles);
                _initialMonsterRotation = Quaternion.Euler(Quaternion.identity.eulerAngles - _monsterAnimation.transform.localRotation.eulerAngles) * _initialMonsterRotationConst;
            }
            else
            {
                _idleMonsterRotation = _idleMonsterRotationConst;
                _initialMonsterRotation = _initialMonsterRotationConst;
            }
        }
    }
}
