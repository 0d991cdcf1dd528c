/// <summary>
/// Keeps the client's copy of the player's cities in step with server city events, and turns map
/// clicks into panel or tutorial actions. The constructor subscribes handlers that write names,
/// skins, positions, resources and phantom data onto the user's city objects and then raise
/// CityChanged, ResourcesChanged or CityPhantomChanged. Resource objects first seen in a server
/// update also go into a shared list. A coroutine started by Init advances that list once per
/// second by gain and capacity, then raises ResourcesChanged. Clicks play a short animation and
/// hold a panel-opening flag for 0.3 seconds before a panel opens, and kingdom relocation can lock
/// a waiting screen until the server answers.
/// </summary>
public class CityManager : BaseManager
{
    /// <summary>
    /// Accumulator for animated resource events that arrive within one frame; it is null between
    /// batches.
    /// </summary>
    private Data.CityResourceAnimatedEventData _animatedResources;

    /// <summary>
    /// Resource objects that are ticked locally; the same instances are stored in the city's
    /// Resources dictionary, so ticking here changes what the city shows.
    /// </summary>
    private readonly System.Collections.Generic.List<Data.CityResourceData> _resources = new System.Collections.Generic.List<Data.CityResourceData>();

    /// <summary>
    /// Fixed-placement buildings that a click can hand to the fixed-build tutorial advisor instead
    /// of the placement panel.
    /// </summary>
    private static DictionaryInfo.BuildingType[] _fixedBuildingTypes = new DictionaryInfo.BuildingType[3]{DictionaryInfo.BuildingType.Council,DictionaryInfo.BuildingType.RuneShop,DictionaryInfo.BuildingType.Pantheon};

    public event ParameterHandler<int> CityChanged;

    public event EmptyHandler ResourcesChanged;

    public event ParameterHandler<Data.CityResourceAnimatedEventData> ResourceAnimatedChanged;

    public event EmptyHandler CityPhantomChanged;

    /// <summary>
    /// Handlers are attached here, so city events only reach this manager after it has been
    /// constructed.
    /// </summary>
    public CityManager()
    {
        CoreBase.Server.City.CityNameChanged += new Parameter2Handler<int, string>(CityNameChangedHandler);
        CoreBase.Server.City.CitySkinChanged += new Parameter2Handler<int, int>(CitySkinChangedHandler);
        CoreBase.Server.City.CityBoostSkinChanged += CityBoostSkinChangedHandler;
        CoreBase.Server.City.CityPositionChanged += new Parameter2Handler<int, Point>(CityPositionChangedHandler);
        CoreBase.Server.City.CityResourceChanged += new ParameterHandler<Data.CityResourceEventData>(CityResourceChangedHandler);
        CoreBase.Server.City.CityResourceAnimatedChanged += new ParameterHandler<Data.CityResourceAnimatedEventData>(CityResourceAnimatedChangedHandler);
        CoreBase.Server.City.CityPhantomChanged += new ParameterHandler<CityPhantomData>(CityPhantomChangedHandler);
        CoreBase.Game.GameStopped += new EmptyHandler(GameStoppedHandler);
    }

    /// <summary>
    /// Each call starts another update coroutine, so calling it twice would advance resources twice
    /// per second.
    /// </summary>
    public void Init()
    {
        CoreBase.PersistentCoroutines.StartCoroutine(ResourceUpdateCoroutine());
    }

    private DictionaryInfo.BuildingType CheckForClickOnTutorialFixedBuilding(CellView cell)
    {
        // While the fixed-build advisor is already running, clicks fall through to the normal
        // placement panel.
        if (TutorialManager.FixedBuildAdvisor.IsStarted)
        {
            return DictionaryInfo.BuildingType.Undefined;
        }

        var buildingPlacement = CoreBase.Game.Dictionary.BuildingsPlacement[cell.PlacementId];
        if (buildingPlacement.PlacementType != DictionaryInfo.PlacementType.Fixed)
        {
            return DictionaryInfo.BuildingType.Undefined;
        }

        // The first listed type whose main-city building id matches the placement's building id
        // wins.
        for (int i = 0; i < _fixedBuildingTypes.Length; i++)
        {
            var buildingType = _fixedBuildingTypes[i];
            var building = DataHelper.GetBuildingInfo(buildingType, Braredex.Vikings.Server.API.Dictionary.CityType.Main);
            if (building != null && buildingPlacement.BuildingId == building.Id)
            {
                return buildingType;
            }
        }

        return DictionaryInfo.BuildingType.Undefined;
    }

    public void PlacementClicked(CellView cell)
    {
        // The flag blocks repeated clicks until the 0.3 second delay has passed; it is cleared
        // inside the callback before any panel opens.
        if (!PanelManager.Instance.IsPanelOpening)
        {
            PanelManager.Instance.IsPanelOpening = true;
            SoundManager.Instance.PlaySoundByName("click_base");
            cell.StartClickAnimation();
            Helper.Wait(0.3f, delegate
            {
                cell.StopClickAnimation();
                PanelManager.Instance.IsPanelOpening = false;
                // Branch order matters: building mode takes priority, then alliance cells, then
                // the tutorial check, and the placement panel is the fallback.
                if (CoreBase.Game.BuildingManager.IsBuildingMode)
                {
                    PanelManager.OpenBuildingPanel(cell.CityId, cell.PlacementId, BaseManager.Game.BuildingManager.Building);
                }
                else if (cell.AllianceCityCell)
                {
                    OpenPlacementPanel(cell);
                }
                else
                {
                    DictionaryInfo.BuildingType buildingType = CheckForClickOnTutorialFixedBuilding(cell);
                    // A non-zero result means a fixed tutorial building was hit, so the advisor is
                    // configured and shown instead of a panel.
                    if (buildingType != 0)
                    {
                        TutorialManager.FixedBuildAdvisor.ShowBuildingMode = false;
                        TutorialManager.FixedBuildAdvisor.FixedBuildingType = buildingType;
                        TutorialManager.Instance.SetActiveAdvisor(TutorialManager.FixedBuildAdvisor);
                    }
                    else
                    {
                        OpenPlacementPanel(cell);
                    }
                }
            }, "cityManagerClick");
        }
    }

    private void OpenPlacementPanel(CellView cell)
    {
        int cityId = cell.CityId;
        int placementId = cell.PlacementId;
        bool allianceBonusCell = cell.AllianceCityCell;
        // Passes no building and -1 for the float argument; only the alliance flag varies per
        // cell.
        PanelManager.OpenPlacementPanel(cityId, placementId, null, -1f, allianceBonusCell);
    }

    public void BuildingClicked(BuildingView buildingView)
    {
        // Building clicks are ignored in building mode, where cell clicks drive the building panel
        // instead.
        if (!PanelManager.Instance.IsPanelOpening && !CoreBase.Game.BuildingManager.IsBuildingMode)
        {
            PanelManager.Instance.IsPanelOpening = true;
            SoundManager.Instance.PlaySoundByName("click_base");
            buildingView.StartClickAnimation(0.3f);
            Helper.Wait(0.3f, delegate
            {
                buildingView.StopClickAnimation();
                // The building-specific sound plays after the generic click sound, once the
                // animation ends.
                SoundManager.Instance.PlaySoundByBuildingType(buildingView.Building.Building.Type);
                PanelManager.Instance.IsPanelOpening = false;
                PanelManager.OpenBuildingPanel(buildingView.Building);
            }, "cityManagerClick");
        }
    }

    /// <summary>
    /// Returns an empty list when the placement id is unknown. Undefined city and placement types,
    /// and a placement building id of 0, act as wildcards. For example, a placement with BuildingId
    /// 0 accepts any building whose placement type is Undefined or equals the placement's type.
    /// </summary>
    public System.Collections.Generic.List<DictionaryInfo.Building> GetAvailableBuildings(int cityId, int placementId)
    {
        var result = new System.Collections.Generic.List<DictionaryInfo.Building>(10);

        DictionaryInfo.BuildingPlacement placement;
        if (!CoreBase.Game.Dictionary.BuildingsPlacement.TryGetValue(placementId, out placement))
        {
            return result;
        }

        var city = BaseManager.GetCity(cityId);

        foreach (var pairs in CoreBase.Game.Dictionary.Buildings)
        {
            var building = pairs.Value;

            // check citytype
            if (building.CityType != Braredex.Vikings.Server.API.Dictionary.CityType.Undefined && building.CityType != city.Type)
            {
                continue;
            }

            // is building placement
            if (placement.BuildingId != 0 && building.Id != placement.BuildingId)
            {
                continue;
            }

            // is placement type
            if (building.PlacementType != DictionaryInfo.PlacementType.Undefined && building.PlacementType != placement.PlacementType)
            {
                continue;
            }

            // check singleton
            if (building.Singleton && DataHelper.IsBuildingIdExists(pairs.Key))
            {
                continue;
            }

            result.Add(building);
        }

        return result;
    }

    /// <summary>
    /// A negative argument means "use this frame's delta time"; the coroutine passes 1 for its
    /// one-second ticks.
    /// </summary>
    public void UpdateResourceTime(float seconds = -1f)
    {
        float time = seconds < 0f ? UnityEngine.Time.deltaTime : seconds;

        for (int i = 0, c = _resources.Count; i < c; i++)
        {
            var resource = _resources[i];

            // A resource already above capacity with positive gain is left as is, so overflow from
            // other sources is kept rather than cut back. Example: Value 120, Capacity 100, Gain 5
            // stays 120.
            if (resource.Value > resource.Capacity && resource.Gain > 0d)
            {
                continue;
            }

            // Value never drops below zero: Value 3 with Gain -5 over 1 second gives max(-2, 0) =
            // 0.
            resource.Value = System.Math.Max(resource.Value + (time * resource.Gain), 0d);

            // Growth stops at capacity: Value 90, Capacity 100, Gain 5 over 3 seconds reaches 105
            // and is set to 100.
            if (resource.Value > resource.Capacity && resource.Gain > 0d)
            {
                resource.Value = resource.Capacity;
            }
        }
    }

    /// <summary>
    /// Moving is allowed only when no march blocks relocation, no garrisons are counted and the
    /// city has no defence marches.
    /// </summary>
    public bool CheckCityMove(int cityId)
    {
        var city = BaseManager.GetCity(cityId);
        var abortedMarches =  DataHelper.CountMarchBlockedCityRelocation(cityId);
        var garissonCount = DataHelper.CountGarissons(cityId);
        var isCityInDefenseState = city.DefenceMarch.Count > 0;
        
        return (abortedMarches <= 0) 
            && (garissonCount <= 0) 
            && (isCityInDefenseState != true);
    }

    public void ReplaceKingdomWithElderTeleport(Point locationPoint)
    {
        ReplaceKingdomBlockScreen(locationPoint);
        // The server call takes Z, X, Y here, while the newbie teleport takes city id, X, Y, Z.
        CoreBase.Server.City.UseElderTeleport(locationPoint.Z, locationPoint.X, locationPoint.Y);
    }

    public void ReplaceKingdomWithNewbleTeleport(Point locationPoint)
    {
        ReplaceKingdomBlockScreen(locationPoint);
        CoreBase.Server.City.ReplaceKingdomCity(
            CoreBase.Game.User.CurrentCityId,
                locationPoint.X, locationPoint.Y, locationPoint.Z);
    }

    private void ReplaceKingdomBlockScreen(Point locationPoint)
    {
        // The waiting screen is locked only when the target kingdom (Z) differs from the base
        // kingdom. Two one-shot handlers, for position change and error, are attached to end the
        // wait.
        if (CoreBase.Game.User.GetBaseKingdomId() != locationPoint.Z)
        {
            CoreBase.Server.City.CityPositionChanged += ReplaceKingdom_CityPositionChangedHandler;
            CoreBase.Server.Error.Error += ErrorHandler;

            Ngui.gui.Waiting.IsVisibleLocked = true;
            Ngui.gui.Waiting.Visible = true;
            Ngui.gui.Waiting.SignVisible = true;
        }
    }

    private void ReplaceKingdom_CityPositionChangedHandler(int cid, Point point)
    {
        // Both one-shot handlers are detached here so that later position events don't reach this
        // path.
        CoreBase.Server.City.CityPositionChanged -= ReplaceKingdom_CityPositionChangedHandler;
        CoreBase.Server.Error.Error -= ErrorHandler;
        Ngui.gui.Waiting.IsVisibleLocked = true;
        Ngui.gui.Waiting.Visible = true;
        Ngui.gui.Waiting.SignVisible = true;
    }

    private void ErrorHandler(int id)
    {
        // Any error detaches both handlers, but the waiting screen is unlocked only for the listed
        // error ids.
        CoreBase.Server.City.CityPositionChanged -= ReplaceKingdom_CityPositionChangedHandler;
        CoreBase.Server.Error.Error -= ErrorHandler;

        if ((id == 1146) || (id == 1147) || (id == 1148) || (id == 1149) || (id == 1150) || (id == 1151) ||  (id == 1152) || (id == 1153) || (id == 1154))
        {
            Ngui.gui.Waiting.IsVisibleLocked = false;
            Ngui.gui.Waiting.Visible = false;
            Ngui.gui.Waiting.SignVisible = false;
        }
    }

    private void CityNameChangedHandler(int id, string name)
    {
        var city = CoreBase.Game.User.GetCity(id);
        city.Name = name;
        FireCityChange(id);
    }

    private void CityPositionChangedHandler(int id, Point p)
    {
        var city = CoreBase.Game.User.GetCity(id);
        // Stores a new Point built from p rather than keeping the event's object.
        city.Point = new Point(p);
        FireCityChange(id);
    }

    private void CitySkinChangedHandler(int id, int skinId)
    {
        var city = CoreBase.Game.User.GetCity(id);
        city.SkinId = skinId;
        FireCityChange(id);
    }

    private void CityBoostSkinChangedHandler(int id, Data.CityBoostSkinData skin)
    {
        CoreBase.Game.User.GetCity(id).BoostSkin = skin;
        FireCityChange(id);
    }

    private void CityResourceChangedHandler(Data.CityResourceEventData v)
    {
        var city = CoreBase.Game.User.GetCity(v.CityId);
        // Known keys update the existing object in place. New keys are added to both the tick list
        // and the city, so they share one instance.
        foreach (var pairs in v.Resources)
        {
            if (city.Resources.ContainsKey(pairs.Key))
            {
                city.Resources[pairs.Key].Update(pairs.Value);
            }
            else
            {
                _resources.Add(pairs.Value);
                city.Resources[pairs.Key] = pairs.Value;
            }
        }

        FireResourcesChanged();
        FireCityChange(v.CityId);
    }

    private void CityResourceAnimatedChangedHandler(Data.CityResourceAnimatedEventData v)
    {
        // The first event of a frame becomes the accumulator, and later events in that frame add
        // their values into its entries by key.
        if (_animatedResources != null)
        {
            foreach (var pair in v.Resources)
            {
                if (_animatedResources.Resources.ContainsKey(pair.Key))
                {
                    _animatedResources.Resources[pair.Key].Value += pair.Value.Value;
                }
                else
                {
                    _animatedResources.Resources[pair.Key] = pair.Value;
                }
            }
        }
        else
        {
            _animatedResources = v;
        }

        // After one frame the merged batch goes to listeners once, and the field is reset so the
        // next event starts a new batch.
        Helper.Wait1Frame(delegate
        {
            if (ResourceAnimatedChanged != null)
            {
                ResourceAnimatedChanged(_animatedResources);
            }

            _animatedResources = null;
        }, "res_waiting");
    }

    private void CityPhantomChangedHandler(CityPhantomData cityPhantomData)
    {
        // Written to the current city, not to a city chosen by id.
        CoreBase.Game.User.CurrentCity.CityPhantom = cityPhantomData;

        if (CityPhantomChanged != null)
        {
            CityPhantomChanged();
        }
    }

    private void FireCityChange(int id)
    {
        if (CityChanged != null)
        {
            CityChanged(id);
        }
    }

    private void GameStoppedHandler()
    {
        // The tick list is cleared only when the game is not stopping in fast mode.
        if (!CoreBase.Game.IsFast)
        {
            _resources.Clear();
        }
    }

    private System.Collections.IEnumerator ResourceUpdateCoroutine()
    {
        // Skips the first frame before the loop begins.
        yield return null;
        while (true)
        {
            // Without a user, cities or tracked resources, it only waits and checks again each
            // second.
            if (BaseManager.User == null || BaseManager.User.Cities == null || _resources.Count == 0)
            {
                yield return new UnityEngine.WaitForSeconds(1f);
                continue;
            }

            yield return new UnityEngine.WaitForSeconds(1f);
            // Advances by exactly one second to match the wait, independent of frame timing.
            UpdateResourceTime(1f);
            FireResourcesChanged();
        }
    }

    private void FireResourcesChanged()
    {
        if (ResourcesChanged != null)
        {
            ResourcesChanged();
        }
    }
}
