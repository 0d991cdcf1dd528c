/*
 * A map cell bound to one building placement, found by PlacementId. On Start it looks for optional
 * child objects named "animation", "clickAnimation" and "clickAnimationSmall", shows the idle
 * animation only while the relevant manager is in its cell-showing or building mode, and can add a
 * placement id label. For fixed placements it finds the building assigned to the placement and may
 * add an icon for it. Clicks on enabled placements go to the city manager, which can then show or
 * hide the click animation through StartClickAnimation and StopClickAnimation.
 */
using UnityEngine;

public class CellView : InteractiveMapObject
{
    public GameObject Animation;
    private GameObject ClickAnimation;
    private GameObject ClickAnimationSmall;
    private GameObject CellIcon;

    public int CityId = -1;
    private DictionaryInfo.BuildingPlacement _placement;
    private DictionaryInfo.Building _fixedBuildingInfo;

    public int PlacementId;
    /// <summary>
    /// Chooses which manager controls the idle animation: the alliance city building manager when
    /// true, the regular building manager otherwise.
    /// </summary>
    public bool AllianceCityCell = false;

    protected void Start()
    {
        // PlacementId must be set before Start runs, because it is the key for this lookup.
        _placement = CoreBase.Game.Dictionary.BuildingsPlacement[PlacementId];

        Transform animationTransform = transform.Find("animation");
        if (animationTransform != null)
            Animation = animationTransform.gameObject;

        animationTransform = transform.Find("clickAnimation");
        if (animationTransform != null)
            ClickAnimation = animationTransform.gameObject;

        animationTransform = transform.Find("clickAnimationSmall");
        if (animationTransform != null)
            ClickAnimationSmall = animationTransform.gameObject;

        // The child objects are optional and each is used only if found; both click animations
        // start hidden.
        if (Animation)
            Animation.SetActive(IsAnimationActive(_placement));

        if (ClickAnimation)
            ClickAnimation.SetActive(false);

        if (ClickAnimationSmall)
            ClickAnimationSmall.SetActive(false);

        if(CoreBase.Params.ShowPlacements)
            CreatePlacementLabel();

        // The loop looks for the building whose key matches the placement's BuildingId. If none
        // matches, no icon is created.
        if (_placement.PlacementType == DictionaryInfo.PlacementType.Fixed)
        {
            foreach (var b in CoreBase.Game.Dictionary.Buildings)
            {
                if (b.Key != _placement.BuildingId)
                    continue;

                _fixedBuildingInfo = b.Value;
                CreateFixedPlacementCellIcon();
                break;
            }
        }
    }

    private bool IsAnimationActive(DictionaryInfo.BuildingPlacement placement)
    {
        // Each flag needs its manager to be non-null, so with no manager present the animation
        // stays off. Example: with AllianceCityCell false, an enabled placement and
        // ShowCellsAnimationMode true, the result is true.
        bool isNeighbourBuildings = !AllianceCityCell && CoreBase.Game.BuildingManager != null &&
                                    CoreBase.Game.BuildingManager.ShowCellsAnimationMode;
        bool isAllianceCityBuildingManager = AllianceCityCell &&
                                             CoreBase.Game.AllianceCityBuildingManager != null &&
                                             CoreBase.Game.AllianceCityBuildingManager.IsBuildingMode;
        return placement.Enabled && CoreBase.Game != null && (isNeighbourBuildings || isAllianceCityBuildingManager);
    }

    public override void OnClick()
    {
        if (CoreBase.Game == null || CoreBase.Game.Dictionary == null)
            return;

        DictionaryInfo.BuildingPlacement placement = CoreBase.Game.Dictionary.BuildingsPlacement[PlacementId];

        // Clicks on disabled placements are ignored and never reach the city manager.
        if (!placement.Enabled)
            return;

        CoreBase.Game.CityManager.PlacementClicked(this);
    }

    public void StartClickAnimation()
    {
        if (ClickAnimation)
            ClickAnimation.SetActive(true);
    }

    public void StopClickAnimation()
    {
        if (ClickAnimation)
            ClickAnimation.SetActive(false);
    }

    public override void OnHover(bool hover)
    {
    }

    private void CreatePlacementLabel()
    {
        GameObject obj = Instantiate(Resources.Load<GameObject>("ViewPrefabs/ViewLabel/ViewLabel"));

        if (obj == null)
            return;

        obj.name = "placementLabel";
        obj.transform.parent = transform;
        // The label becomes a child of the cell, offset by (50, -60) in local space, and is given
        // the placement id to show.
        obj.transform.localPosition = new Vector3(50, -60);

        ViewLabel view = obj.GetComponent<ViewLabel>();
        view.Init(PlacementId);
    }

    private void CreateFixedPlacementCellIcon()
    {
        // Any earlier icon is destroyed first, so a cell keeps at most one icon.
        if (CellIcon)
            Destroy(CellIcon.gameObject);

        if (_fixedBuildingInfo == null)
            return;

        // The icon is shown only when a level-1 upgrade of the fixed building has no outstanding
        // requirements, the lookup by type returns a list, and the building is not already in the
        // current city's build queue.
        DictionaryInfo.Condition condition = DataHelper.GetUpgradeProblems(CoreBase.Game.User.CurrentCityId, 1, _fixedBuildingInfo);

        if (condition.Requirements.Count > 0)
            return;

        var buildings = DataHelper.GetBuildingsByType(_fixedBuildingInfo.Type);

        if (buildings == null)
            return;

        foreach (var v in CoreBase.Game.User.CurrentCity.BuildingsQueue)
        {
            if (v.Value.Building.Id == _fixedBuildingInfo.Id)
                return;
        }

        string res = string.Empty;

        // Council and RuneShop share the Council icon and Pantheon uses the Ace icon. Any other
        // type leaves res empty, so no icon is created.
        switch (_fixedBuildingInfo.Type)
        {
            case DictionaryInfo.BuildingType.Council:
            case DictionaryInfo.BuildingType.RuneShop:
                res = "Council";
                break;
            case DictionaryInfo.BuildingType.Pantheon:
                res = "Ace";
                break;
        }

        if (!string.IsNullOrEmpty(res))
        {
            CellIcon = Instantiate(Resources.Load<GameObject>("ViewPrefabs/CellView/Icons/" + res));
            CellIcon.gameObject.name = "cellIcon";
            CellIcon.transform.parent = transform;
            CellIcon.transform.localPosition = Vector3.zero;
        }
    }
}
