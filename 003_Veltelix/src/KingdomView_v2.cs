using System.Collections;
using System.Collections.Generic;
using Data;
using UnityEngine;

/// <summary>
/// The world map view: shows one kingdom around the point looked at, keeps the blocks of locations
/// loaded there, the skins prepared for them and the marches, and tells the panels when the kingdom
/// or the point changes. While active it asks KingdomManager for the sectors around the point and
/// puts the locations and the pieces of the clans' walls it receives on their blocks; each location object is named by its cell
/// ("Location126_84"). The player's map settings (panel hiding, animated marches) are kept in
/// PlayerPrefs.
/// </summary>
public class KingdomView_v2 : MapView
{
	public class PreparedSkinInfo
	{
		public Texture ShadowMainTexture;
		public Color ShadowMainColor;
	}

	private const string AutomaticPanelHideKey = "KingdomView.AutomaticPanelHide";
	private const string AnimatedMarchViewKey = "KingdomView.AnimatedMarchView";
	private const string BlockPrefabPath = "ViewPrefabs/GlobalMap/KingdomBlock";

	/// <summary>
	/// The blocks shown reach this many sectors to each side of the sector looked at.
	/// </summary>
	private const int SectorsAround = 1;

	public static KingdomView_v2 Instance { get; private set; }

	public static readonly Dictionary<string, PreparedSkinInfo> PreparedSkins = new Dictionary<string, PreparedSkinInfo>();

	/// <summary>
	/// The alliance city covers several cells, so it is looked at from this offset off its point.
	/// </summary>
	public static readonly Vector2 AllianceCityOffset = new Vector2(1f, 1f);

	public static bool IsNavigationHighlight { get; private set; }

	public static Point NavigationHighlightPoint { get; private set; }

	public static bool IsMarchTracking { get; private set; }

	public event ParameterHandler<int> KingdomChanged;
	public event ParameterHandler<Point> PositionChanged;
	public event ParameterHandler<Point> TutorialLocationShowed;

	public readonly Dictionary<Point, KingdomBlock> ActiveBlocks = new Dictionary<Point, KingdomBlock>();

	public Transform Pool;
	public GameObject MarchesContainer;
	public float MinimumZoom = 10f;
	public float MaximumZoom = 30f;
	public bool UpdateUI = true;
	public int CurrentKingdomId = -1;

	public Point TargetLocationPoint { get; private set; }

	private Transform _blocksContainer;
	private KingdomBlock _blockPrefab;

	public bool AutomaticPanelHide
	{
		get { return PlayerPrefs.GetInt(AutomaticPanelHideKey, 0) == 1; }
		set { PlayerPrefs.SetInt(AutomaticPanelHideKey, value ? 1 : 0); }
	}

	public bool AnimatedMarchView
	{
		get { return PlayerPrefs.GetInt(AnimatedMarchViewKey, 1) == 1; }
		set { PlayerPrefs.SetInt(AnimatedMarchViewKey, value ? 1 : 0); }
	}

	private void Awake()
	{
		Instance = this;
		Pool = new GameObject("Pool").transform;
		Pool.parent = transform;
		MarchesContainer = new GameObject("Marches");
		MarchesContainer.transform.parent = transform;
		_blocksContainer = new GameObject("Blocks").transform;
		_blocksContainer.parent = transform;
		_blocksContainer.gameObject.SetActive(false);
	}

	/// <summary>
	/// Shown, the map looks at the point last looked at (the player's city at first) and follows the
	/// locations and the clans' walls the server sends; hidden, it stops watching its sectors.
	/// </summary>
	public override IEnumerator ChangeActiveState(bool activate)
	{
		if (Active == activate)
		{
			yield break;
		}
		Active = activate;
		_blocksContainer.gameObject.SetActive(activate);
		KingdomManager kingdoms = CoreBase.Game.KingdomManager;
		if (activate)
		{
			// The map opens at its farthest zoom.
			CameraHelper.Instance.CameraDistance = MaximumZoom;
			// Hidden, the cells dropped their overlays and bookmark flags (KingdomLocation.OnDisable); shown
			// again, they take them back.
			foreach (KingdomBlock block in ActiveBlocks.Values)
			{
				foreach (KingdomBlock.KingdomBlockConfig config in block.Config)
				{
					config.Location.SetLocation(config.Location.LocationData);
					config.Location.UpdateBookmark();
				}
			}
			// The cells take the clans' walls as they stand now (a wall taken down meanwhile goes).
			var cells = new List<Point>();
			foreach (Point sector in ActiveBlocks.Keys)
			{
				KingdomManager.TraverseSectorPoints(sector, cells.Add);
			}
			AllianceCityWallLocationsReceivedHandler(cells);
			Subscribe();
			kingdoms.SectorReceived += SectorReceivedHandler;
			kingdoms.LocationsReceived += LocationsReceivedHandler;
			kingdoms.LocationReceived += LocationReceivedHandler;
			kingdoms.AllianceCityWallLocationsReceived += AllianceCityWallLocationsReceivedHandler;
			// The blocks kept while hidden take what came for their sectors meanwhile.
			kingdoms.RequestKingdomSectorsFromCache(new List<Point>(ActiveBlocks.Keys));
			LookAt(TargetLocationPoint ?? CoreBase.Game.User.CurrentCity.Point, Vector2.zero);
		}
		else
		{
			Unsubscribe();
			kingdoms.SectorReceived -= SectorReceivedHandler;
			kingdoms.LocationsReceived -= LocationsReceivedHandler;
			kingdoms.LocationReceived -= LocationReceivedHandler;
			kingdoms.AllianceCityWallLocationsReceived -= AllianceCityWallLocationsReceivedHandler;
			kingdoms.UnSubscribeSectors();
		}
	}

	/// <summary>
	/// A pinch moves the camera within the zoom limits; pinched out past the farthest, the world map gives way to
	/// the kingdoms map.
	/// </summary>
	protected override void InputControllerZoomEvent(float delta)
	{
		float distance = CameraHelper.Instance.CameraDistance * delta;
		if (distance > MaximumZoom)
		{
			CoreBase.GuiManager.ChangeLocation(GUILocationType.Kingdoms);
			return;
		}
		CameraHelper.Instance.CameraDistance = Mathf.Max(distance, MinimumZoom);
	}

	/// <summary>
	/// Looks at point on the world map (switching to the map when another view is shown); offset is
	/// added to the point in map cells, and highlight marks the point until the next navigation.
	/// </summary>
	public static void ShowLocation(Point point, Vector2 offset = default(Vector2), bool highlight = false)
	{
		IsNavigationHighlight = highlight;
		NavigationHighlightPoint = point;
		if (Instance == null)
		{
			return;
		}
		Instance.LookAt(point, offset);
		if (ViewSwitcher.Instance.CurrentViewType != GUILocationType.World)
		{
			ViewSwitcher.Instance.SetCurrentView(GUILocationType.World, true, false);
		}
	}

	public static void ToggleOffMarchTracking()
	{
		IsMarchTracking = false;
	}

	public static bool IsAllianceCityInCurrentKingdom()
	{
		var allianceCity = CoreBase.Game.User.AllianceCity;
		return Instance != null && allianceCity != null && allianceCity.Data != null && allianceCity.Data.Point.Z == Instance.CurrentKingdomId;
	}

	/// <summary>
	/// A point without a kingdom (Z 0) lies in the kingdom looked at, or in the player's own.
	/// </summary>
	public void ActualizeKingdomId(ref Point point)
	{
		if (point.Z != 0)
		{
			return;
		}
		int kingdomId = CurrentKingdomId > 0 ? CurrentKingdomId : CoreBase.Game.User.CurrentCity.KingdomId;
		point = new Point(point.X, point.Y, kingdomId);
	}

	public Vector2 GetCoords(Point point)
	{
		return new Vector2(point.X, point.Y);
	}

	public void RequestSkin(KingdomLocation location, string skin)
	{
		// A location the dictionary has no model for shows none.
		if (string.IsNullOrEmpty(skin))
		{
			return;
		}
		if (!PreparedSkins.ContainsKey(skin))
		{
			PreparedSkins.Add(skin, new PreparedSkinInfo());
		}
		Bundles.Prefabs.Load(new LoadWaiter<GameObject>
		{
			Preload = false,
			sender = location,
			// Missing art loads as nothing, and the location stays without a model.
			Callback = go =>
			{
				if (go != null)
				{
					location.SkinLoadedCallback(go, skin);
				}
			}
		}, skin, false, 1);
	}

	/// <summary>
	/// A click in the throne's or a wonder's area opens the throne or the wonder: the location at the
	/// centre of the area, in the kingdom looked at.
	/// </summary>
	public void ClickThroneOrWonder()
	{
		Point centre = DataHelper.ThroneKingdomPoint;
		CoreBase.Game.KingdomManager.LocationClicked(new Point(centre.X, centre.Y, CurrentKingdomId));
	}

	/// <summary>
	/// The forced tutorial shows the way from one point to the other, then tells that the target is
	/// shown.
	/// </summary>
	public void ShowLocationTutorial(Point from, Point to)
	{
		LookAt(from, Vector2.zero);
		LookAt(to, Vector2.zero);
		if (TutorialLocationShowed != null)
		{
			TutorialLocationShowed(to);
		}
	}

	private void LookAt(Point point, Vector2 offset)
	{
		ActualizeKingdomId(ref point);
		point = new Point(point.X + (int)offset.x, point.Y + (int)offset.y, point.Z);
		TargetLocationPoint = point;
		if (point.Z != CurrentKingdomId)
		{
			CurrentKingdomId = point.Z;
			if (KingdomChanged != null)
			{
				KingdomChanged(CurrentKingdomId);
			}
		}
		if (PositionChanged != null)
		{
			PositionChanged(point);
		}
		if (Active)
		{
			ShowBlocks(point);
		}
	}

	/// <summary>
	/// Keeps a block for each sector around the point: blocks that went out of view are removed, new
	/// ones show what the cache holds at once and are asked of the server.
	/// </summary>
	private void ShowBlocks(Point point)
	{
		int sectorX = point.X / KingdomHelper.BlockWidth;
		int sectorY = point.Y / KingdomHelper.BlockHeight;
		var sectors = new List<Point>();
		for (int x = sectorX - SectorsAround; x <= sectorX + SectorsAround; x++)
		{
			for (int y = sectorY - SectorsAround; y <= sectorY + SectorsAround; y++)
			{
				if (x >= 0 && y >= 0 && x < KingdomHelper.Width / KingdomHelper.BlockWidth && y < KingdomHelper.Height / KingdomHelper.BlockHeight)
				{
					sectors.Add(new Point(x, y, point.Z));
				}
			}
		}

		foreach (Point sector in new List<Point>(ActiveBlocks.Keys))
		{
			if (!sectors.Contains(sector))
			{
				ActiveBlocks[sector].Clear();
				Destroy(ActiveBlocks[sector].gameObject);
				ActiveBlocks.Remove(sector);
			}
		}

		var added = new List<Point>();
		foreach (Point sector in sectors)
		{
			if (!ActiveBlocks.ContainsKey(sector))
			{
				ActiveBlocks.Add(sector, CreateBlock(sector));
				added.Add(sector);
			}
		}
		CoreBase.Game.KingdomManager.RequestKingdomSectorsFromCache(added);
		CoreBase.Game.KingdomManager.SubscribeSectors(sectors);
	}

	/// <summary>
	/// Drops the blocks of a stopped game; the next look builds them anew and asks for their sectors.
	/// </summary>
	public void ClearBlocks()
	{
		foreach (KingdomBlock block in ActiveBlocks.Values)
		{
			block.Clear();
			Destroy(block.gameObject);
		}
		ActiveBlocks.Clear();
	}

	private KingdomBlock CreateBlock(Point sector)
	{
		if (_blockPrefab == null)
		{
			// Kept inactive, so that a block wakes once it is complete and in place.
			_blockPrefab = Resources.Load<KingdomBlock>(BlockPrefabPath);
			_blockPrefab.gameObject.SetActive(false);
		}
		KingdomBlock block = Instantiate(_blockPrefab);
		PrefabPlaceholder.CompleteKingdomBlock(block);
		block.name = "Block" + sector.X + "_" + sector.Y;
		block.transform.SetParent(_blocksContainer, false);
		block.gameObject.SetActive(true);
		block.Init(sector.X, sector.Y, sector.Z, KingdomHelper.GetKingdom(sector.Z));
		foreach (KingdomBlock.KingdomBlockConfig config in block.Config)
		{
			config.Location.name = "Location" + config.Location.Point.X + "_" + config.Location.Point.Y;
		}
		return block;
	}

	private void SectorReceivedHandler(WorldSectorData sector, HashSet<Point> emptyPoints)
	{
		for (int i = 0; i < sector.Locations.Count; i++)
		{
			LocationReceivedHandler(sector.Locations[i]);
		}
		foreach (Point point in emptyPoints)
		{
			KingdomBlock block;
			if (FindBlock(point, out block))
			{
				block.SetEmptyLocation(IndexInBlock(point), point);
			}
		}
	}

	private void LocationsReceivedHandler(Dictionary<Point, LocationData> locations)
	{
		foreach (LocationData location in locations.Values)
		{
			LocationReceivedHandler(location);
		}
	}

	private void LocationReceivedHandler(LocationData location)
	{
		KingdomBlock block;
		if (location == null || !FindBlock(location.Point, out block))
		{
			return;
		}
		Vector2 index = IndexInBlock(location.Point);
		// A cell emptied before has lost its point; it takes the location's again.
		KingdomLocation cell = block.Config.Find(config => config.Index == index).Location;
		if (cell.Point != location.Point)
		{
			cell.Init(location.Point.X, location.Point.Y, location.Point.Z);
		}
		block.SetLocation(index, location);
	}

	/// <summary>
	/// The cells whose clan walls changed show the pieces the walls' cache holds for them, none where no wall stands.
	/// </summary>
	private void AllianceCityWallLocationsReceivedHandler(IEnumerable<Point> points)
	{
		foreach (Point point in points)
		{
			KingdomBlock block;
			if (FindBlock(point, out block))
			{
				Dictionary<int, WallFlags> walls;
				CoreBase.Game.User.AllianceCityWallPoints.TryGetValue(point, out walls);
				block.SetAllianceWall(IndexInBlock(point), walls);
			}
		}
	}

	private bool FindBlock(Point point, out KingdomBlock block)
	{
		return ActiveBlocks.TryGetValue(new Point(point.X / KingdomHelper.BlockWidth, point.Y / KingdomHelper.BlockHeight, point.Z), out block);
	}

	private static Vector2 IndexInBlock(Point point)
	{
		return new Vector2(point.X % KingdomHelper.BlockWidth, point.Y % KingdomHelper.BlockHeight);
	}
}
