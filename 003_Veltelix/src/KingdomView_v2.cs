using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The world map view: shows one kingdom around the point looked at, keeps the blocks of locations
/// loaded there, the skins prepared for them and the marches, and tells the panels when the kingdom
/// or the point changes. The player's map settings (panel hiding, animated marches) are kept in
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
		if (!PreparedSkins.ContainsKey(skin))
		{
			PreparedSkins.Add(skin, new PreparedSkinInfo());
		}
		Bundles.Prefabs.Load(new LoadWaiter<GameObject>
		{
			Preload = false,
			sender = location,
			Callback = go => location.SkinLoadedCallback(go, skin)
		}, skin, false, 1);
	}

	/// <summary>
	/// A click in the throne's or a wonder's area opens the location looked at.
	/// </summary>
	public void ClickThroneOrWonder()
	{
		if (TargetLocationPoint != null)
		{
			PanelManager.ShowWorldLocationDialog(null, TargetLocationPoint);
		}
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
	}
}
