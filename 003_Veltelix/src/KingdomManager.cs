/*
 * Keeps the client's cache of world map data for the kingdom view and re-raises server updates as
 * its own events so views can redraw. The constructor subscribes to server kingdom, throne and
 * alliance events, and the handlers write into User.WorldLocations, the alliance wall dictionaries
 * and the two kingdom maps. Sectors can be requested two ways: RequestKingdomSectorsFromServer
 * sends at once, while RequestKingdomSectorsFromCache replays cached data and queues the sector.
 * UpdateCoroutine, started through StartCoroutine, sends that queue once a second. While a demo
 * location is shown, real data for its point and for the user points
 * LocationHelper.IsAllianceCityPoint matches around it is kept aside, and RemoveDemoLocation puts
 * it back.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Assets.Core.Scripts.Helpers.AllianceCity;
using Data;
using static Language;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;

public class KingdomManager : BaseManager
{
    /// <summary>
    /// Seconds added to Time.time to form a deadline, both for how long a sector counts as recently
    /// requested and for the timestamps of demo and restored locations.
    /// </summary>
    private const int LOCATION_KEEP_TIME = 30;

    /// <summary>
    /// Static and shared: set by RequestDemoLocation and reset to null by RemoveDemoLocation, which
    /// uses null to mean no demo is active.
    /// </summary>
    public static Point DemoLocationPoint;

    public static LocationData DemoLocationData;
    
    private readonly Point _wonderLocationPoint = new Point(256, 512, 0);
    
    /// <summary>
    /// Maps a sector point to the Time.time after which it may be queued again.
    /// RequestKingdomSectorsFromCache skips sectors found here, and UpdateCoroutine drops entries
    /// whose deadline has passed.
    /// </summary>
    private readonly Dictionary<Point, float> _lastRequestedSectors = new Dictionary<Point, float>();
    
    /// <summary>
    /// Sectors waiting to be sent. UpdateCoroutine sends them all in one batch and then clears the
    /// set.
    /// </summary>
    private readonly HashSet<Point> _sectorsToRequest = new HashSet<Point>();

    /// <summary>
    /// Scratch set reused by SectorUpdateHandler and cleared at the start of each call. The
    /// _emptyPoints set handed to SectorReceived therefore only holds until the next sector update.
    /// </summary>
    private readonly HashSet<Point> _existingLocations = new HashSet<Point>();
    
    private readonly HashSet<Point> _emptyPoints = new HashSet<Point>();

    /// <summary>
    /// Points whose wall flags changed in the last wall-locations update. The same set instance is
    /// passed to AllianceCityWallLocationsReceived.
    /// </summary>
    private readonly HashSet<Point> _walls = new HashSet<Point>();
    
    /// <summary>
    /// Both kingdom maps hold the same KingdomData objects. KingdomListHandler fills them and
    /// GameStoppedHandler clears them.
    /// </summary>
    public readonly Dictionary<Point, KingdomData> KingdomsByPoint = new Dictionary<Point, KingdomData>();

    public readonly Dictionary<int, KingdomData> KingdomsById = new Dictionary<int, KingdomData>();

    /// <summary>
    /// Real location data hidden under the demo, keyed by point. A null value is restored as an
    /// empty location by RemoveDemoLocation.
    /// </summary>
    private readonly Dictionary<Point, LocationData> _demoOriginalLocations = new Dictionary<Point, LocationData>();

    public event EmptyHandler KingdomsChanged;

    public event ParameterHandler<LocationData> CityClanGunned;

    public event ParameterHandler<LocationData> LocationReceived;

    public event ParameterHandler<LocationData> WonderLocationReceived;
  
    public event ParameterHandler<Dictionary<Point, LocationData>> LocationsReceived;
    
    public event Parameter2Handler<WorldSectorData, HashSet<Point>> SectorReceived;
    
    public event ParameterHandler<AllianceCityWallSectorData> AllianceCityWallSectorReceived;
    
    public event ParameterHandler<IEnumerable<Point>> AllianceCityWallLocationsReceived;

    public bool IsKingdomListExpired { get; set; }

    public ActiveThroneWinnersData ThroneWinners { get; private set; }

    public ThroneWinnerIndicatorData ThroneWinnerIndicator { get; private set; }

    public event EmptyHandler ThroneWinnersChanged;

    public event Parameter3Handler<Point, float, int> MonsterAttacked;

    /// <summary>
    /// Only raises MonsterAttacked and keeps no state.
    /// </summary>
    public void AttackMonster(Point location, float angle, int id)
    {
        if (MonsterAttacked != null)
        {
            MonsterAttacked(location, angle, id);
        }
    }

    /// <summary>
    /// CoreBase.Server, its Kingdom and ThronePlugin, and CoreBase.Game with its AllianceManager
    /// must all exist when this is constructed, or the subscriptions fail.
    /// </summary>
    public KingdomManager()
    {
        CoreBase.Server.Kingdom.KingdomListEvent += KingdomListHandler;
        CoreBase.Server.Kingdom.SectorUpdateEvent += SectorUpdateHandler;
        CoreBase.Server.Kingdom.LocationUpdateEvent += LocationUpdateHandler;
        CoreBase.Server.Kingdom.KingdomLocationsUpdateEvent += KingdomLocationUpdateHandler;
        CoreBase.Game.AllianceManager.AllianceChanged += AllianceUpdateHandler;
        CoreBase.Server.Kingdom.AllianceCityWallSectorUpdateEvent += AllianceCityWallSectorUpdateHandler;
        CoreBase.Server.Kingdom.AllianceCityWallLocationsUpdateEvent += AllianceCityWallLocationsUpdateHandler;
        CoreBase.Server.Kingdom.ClanShotSuccessEvent += ClanShotSuccessHandler;
        CoreBase.Server.ThronePlugin.ActiveThroneWinners += ActiveThroneWinnersHandler;
        CoreBase.Server.ThronePlugin.ThroneWinnerIndicator += ThroneWinnerIndicatorHandler;
        CoreBase.Game.GameStopped += GameStoppedHandler;
    }

    /// <summary>
    /// The hack runs before listeners are told, so handlers of ThroneWinnersChanged already see
    /// reset dignity and an expired emperor.
    /// </summary>
    private void ActiveThroneWinnersHandler(ActiveThroneWinnersData winnersData)
    {
        this.ThroneWinners = winnersData;
        DoEmperorCompetitionStartHack();
        if (ThroneWinnersChanged != null)
            ThroneWinnersChanged();
    }

    /// <summary>
    /// Two independent checks. While a throne competition is active, dignity is reset on every
    /// kingdom in both maps; an object held in both maps is reset twice. Then, if an emperor exists
    /// and the throne battle competition has status Finished, that emperor entry is expired.
    /// </summary>
    public void DoEmperorCompetitionStartHack()
    {
        if (CoreBase.Game.CompetitionsManager.ActiveThroneCompetition != null)
        {
            foreach (KeyValuePair<int, KingdomData> p in KingdomsById)
            {
                p.Value.ResetDignity();
            }

            foreach (KeyValuePair<Point, KingdomData> p in KingdomsByPoint)
            {
                p.Value.ResetDignity();
            }
        }

        if (ThroneWinners != null)
        {
            var thw = ThroneWinners.Emperor;
            if (thw != null)
            {
                var competition = CoreBase.Game.CompetitionsManager.ThroneBattleCompetition;
                if (competition != null)
                {
                    if (competition.CompetitionStatus == CompetitionStatus.Finished)

                    {
                        thw.Expire();
                    }
                }
            }
        }
    }

    private void ThroneWinnerIndicatorHandler(ThroneWinnerIndicatorData data)
    {
        this.ThroneWinnerIndicator = data;
        if (ThroneWinnersChanged != null)
            ThroneWinnersChanged();
    }

    /// <summary>
    /// Forgetting the request deadlines lets the next RequestKingdomSectorsFromCache queue every
    /// sector again. Kingdom maps and wall data are kept.
    /// </summary>
    public void ClearCache()
    {
        if (User != null && User.WorldLocations != null)
            User.WorldLocations.Clear();
        _lastRequestedSectors.Clear();
        _sectorsToRequest.Clear();
    }

    private IEnumerator UpdateCoroutine()
    {
        // Reused every tick to collect expired keys, because removing from a Dictionary while
        // enumerating it throws.
        var remove = new List<Point>();
        while (true)
        {
            yield return new WaitForSeconds(1);
            // Ticks are skipped entirely while IsFast is set or the server is not ready, so no
            // expiry happens and no batches are sent meanwhile.
            if (CoreBase.Game.IsFast)
            {
                continue;
            }

            if (CoreBase.Server == null || CoreBase.Server.Kingdom == null)
            {
                continue;
            }
            
            foreach (var pair in _lastRequestedSectors)
            {
                if (pair.Value > Time.time)
                {
                    continue;
                }
                
                remove.Add(pair.Key);
            }
            
            for (int i = 0; i < remove.Count; i++)
            {
                _lastRequestedSectors.Remove(remove[i]);
            }
            
            remove.Clear();
            
            // An expired deadline only makes a sector eligible to be queued again; nothing is
            // re-requested here unless something queued it.
            if(_sectorsToRequest.Count <= 0)
            {
                continue;
            }

            CoreBase.Server.Kingdom.RequestSectors(_sectorsToRequest);

            _sectorsToRequest.Clear();
        }
    }

    /// <summary>
    /// Sends immediately even if the sector was requested within the last 30 seconds. Each point is
    /// taken out of the pending set so the next tick does not send it twice, and its deadline is
    /// refreshed. An empty list sends nothing.
    /// </summary>
    public void RequestKingdomSectorsFromServer(List<Point> data)
    {
        for (int i = 0; i < data.Count; i++)
        {
            var pt = data[i];
            _sectorsToRequest.Remove(pt);
            _lastRequestedSectors[pt] = Time.time + LOCATION_KEEP_TIME;   
        }
        
        if (data.Count > 0)
        {
            CoreBase.Server.Kingdom.RequestSectors(data);
        }
    }

    /// <summary>
    /// Data for the demo point, or for a User location that IsAllianceCityPoint matches around it,
    /// goes to the side table without notifying anyone, so the demo display is not overwritten. Any
    /// other location updates the cache: an Empty location deletes the entry, anything else is
    /// stored with the current time. LocationReceived fires for both.
    /// </summary>
    private void LocationUpdateHandler(LocationData location)
    {
        Point pt = location.Point;
        if (DemoLocationPoint == pt)
            _demoOriginalLocations[DemoLocationPoint] = location;
        else if (location.Type == LocationType.User && LocationHelper.IsAllianceCityPoint(pt, DemoLocationPoint))
        {
            _demoOriginalLocations[pt] = location;
        }
        else
        {
            if (location.Type == LocationType.Empty)
                User.WorldLocations.Remove(pt);
            else
                User.WorldLocations[pt] = new WorldLocationData(pt, location, Time.time);

            if (LocationReceived != null)
                LocationReceived(location);
        }
    }

    /// <summary>
    /// For each incoming wall, the points of the cached wall of the same alliance are first added
    /// to _walls so old positions get redrawn. An unchanged wall stops there. A changed or new wall
    /// replaces the cached one, removes that alliance from every point's flag dictionary, and adds
    /// its new points to both the dictionaries and _walls.
    /// </summary>
    private void AllianceCityWallLocationsUpdateHandler(AllianceCityWallLocationsData data)
    {
        var alliances = User.AllianceCityWalls;
        var points = User.AllianceCityWallPoints;

        _walls.Clear();
        
        AllianceCityWallInfo w;
        foreach (var wall in data.Walls.Values)
        {
            if (alliances.TryGetValue(wall.AllianceId, out w))
            {
                foreach (var i in w.GetWalls())
                {
                    _walls.Add(i.Key);
                }

                if (w.Equals(wall))
                    continue;
            }

            alliances[wall.AllianceId] = wall;

            foreach (var p in points.Values)
            {
                p.Remove(wall.AllianceId);
            }

            AddWallPoints(wall, _walls);
        }

        // A removed wall drops its alliance's flags from each of its points and deletes a point
        // entry once no alliance is left there. Each such point is reported as changed, then the
        // wall info is forgotten.
        if (data.RemovedWall != null && alliances.TryGetValue(data.RemovedWall.AllianceId, out w))
        {
            foreach (var i in w.GetWalls())
            {
                Dictionary<int, WallFlags> dict;
                if (!points.TryGetValue(i.Key, out dict))
                    continue;
                    
                dict.Remove(w.AllianceId);
                if (dict.Count == 0)
                    points.Remove(i.Key);
                        
                _walls.Add(i.Key);
            }

            alliances.Remove(data.RemovedWall.AllianceId);
        }
        
        if (AllianceCityWallLocationsReceived != null)
            AllianceCityWallLocationsReceived(_walls);
    }

    /// <summary>
    /// Stores each received location, or diverts demo-related ones to the side table, and records
    /// which points were present. It then walks the sector's 4x8 cells: a cell that was not sent is
    /// treated as emptied and reported through _emptyPoints. Listeners get the whole sector through
    /// SectorReceived; LocationReceived is not raised per location.
    /// </summary>
    private void SectorUpdateHandler(WorldSectorData sector)
    {
        _existingLocations.Clear();
        _emptyPoints.Clear();
        
        for (int locationIndex = 0; locationIndex < sector.Locations.Count; locationIndex++)
        {
            var locationData = sector.Locations[locationIndex];
            var pt = locationData.Point;
            if (DemoLocationPoint == pt)
            {
                _demoOriginalLocations[DemoLocationPoint] = locationData;
                _existingLocations.Add(pt);
            }
            else if (locationData.Type == LocationType.User && LocationHelper.IsAllianceCityPoint(pt, DemoLocationPoint))
            {
                _demoOriginalLocations[pt] = locationData;
                _existingLocations.Add(pt);
            }
            else
            {
                User.WorldLocations[pt] = new WorldLocationData(pt, locationData, Time.time);
                _existingLocations.Add(pt);
            }
        }
        
        TraverseSectorPoints(sector, pt =>
        {
            // TraverseSectorPoints reaches this callback with Z 0 here, so the kingdom is put back
            // from the sector before lookups.
            var location = new Point(pt.X, pt.Y, sector.KingdomId);
            if (!_existingLocations.Contains(location))
            {
                // An emptied cell that was demo-related only loses its saved original; the demo
                // entry in the cache stays, and it is not reported as empty.
                if (_demoOriginalLocations.ContainsKey(location) || location == DemoLocationPoint)
                {
                    _demoOriginalLocations.Remove(location);
                }
                else
                {
                    User.WorldLocations.Remove(location);
                    _emptyPoints.Add(location);
                }
            }
        });
        
        if (SectorReceived != null)
        {
            SectorReceived(sector, _emptyPoints);
        }
    }

    /// <summary>
    /// First removes every point entry in the sector's cells, for all alliances, then re-adds each
    /// wall listed, replacing the cached wall info when it is new or differs. AddWallPoints adds
    /// all points of a wall, including any outside this sector.
    /// </summary>
    private void AllianceCityWallSectorUpdateHandler(AllianceCityWallSectorData data)
    {
        var wallsPoint = User.AllianceCityWallPoints;

        TraverseSectorPoints(data.X, data.Y, pt => { wallsPoint.Remove(new Point(pt.X, pt.Y, data.KingdomId)); });
        var allianceWalls = User.AllianceCityWalls;
        foreach (var sectorWall in data.Walls.Values)
        {
            AllianceCityWallInfo wall;
            if (!allianceWalls.TryGetValue(sectorWall.AllianceId, out wall) || !wall.Equals(sectorWall))
            {
                wall = sectorWall;
                allianceWalls[sectorWall.AllianceId] = sectorWall;
            }

            AddWallPoints(wall);
        }

        if (AllianceCityWallSectorReceived != null)
            AllianceCityWallSectorReceived(data);
    }

    public static void TraverseSectorPoints(WorldSectorDataBase data, Action<Point> callback)
    {
        TraverseSectorPoints(data.X, data.Y, callback);
    }

    public static void TraverseSectorPoints(int x, int y, Action<Point> callback)
    {
        TraverseSectorPoints(new Point(x, y, 0), callback);
    }

    /// <summary>
    /// Sector (X, Y) covers cells X*4 to X*4+3 and Y*8 to Y*8+7 with Z unchanged. For example,
    /// sector (2, 3) yields x 8–11 and y 24–31, so 32 callbacks. A null callback does nothing.
    /// </summary>
    public static void TraverseSectorPoints(Point pt, Action<Point> callback)
    {
        if (callback == null)
            return;

        int left = pt.X*4;
        int right = left + 4;
        int bottom = pt.Y*8;
        int top = bottom + 8;
        for (int x = left; x < right; x++)
        {
            for (int y = bottom; y < top; y++)
            {
                callback(new Point(x, y, pt.Z));
            }
        }
    }

    /// <summary>
    /// AllianceCityWallPoints maps a point to alliance id and then to flags. The inner dictionary
    /// is created on first use, and this alliance's flags at a point are overwritten. The optional
    /// set collects every point touched.
    /// </summary>
    private void AddWallPoints(AllianceCityWallInfo wall, HashSet<Point> hash = null)
    {
        var wallsPoint = User.AllianceCityWallPoints;
        foreach (var wallPoint in wall.GetWalls())
        {
            Dictionary<int, WallFlags> points;
            if (!wallsPoint.TryGetValue(wallPoint.Key, out points))
            {
                points = new Dictionary<int, WallFlags>();
                wallsPoint[wallPoint.Key] = points;
            }

            points[wall.AllianceId] = wallPoint.Value;
            
            if (hash != null && !hash.Contains(wallPoint.Key))
                hash.Add(wallPoint.Key);
        }
    }

    /// <summary>
    /// A known kingdom is updated in place, so references held in both maps stay valid. If a
    /// different kingdom already holds the point, it keeps the slot and a warning is logged, though
    /// the new kingdom still enters KingdomsById. Afterwards the expired flag is cleared and
    /// KingdomsChanged is raised.
    /// </summary>
    private void KingdomListHandler(KingdomListData list)
    {
        for (int kingdomsIndex = 0; kingdomsIndex < list.Kingdoms.Count; kingdomsIndex++)
        {
            var data = list.Kingdoms[kingdomsIndex];
            KingdomData kingdom;
            if (!KingdomsById.TryGetValue(data.KingdomId, out kingdom))
                KingdomsById[data.KingdomId] = kingdom = data;
            else
                kingdom.Update(data);

            if (CoreBase.Game.CompetitionsManager.ActiveThroneCompetition != null)
                kingdom.ResetDignity();

            KingdomData other;
            if (KingdomsByPoint.TryGetValue(data.Point, out other) && other != kingdom)
            {
                CoreBase.LogWarning("Kingdom {0} spawned at position of other kingdom {1}: {2}"
                    , data.KingdomId
                    , KingdomsByPoint[data.Point].KingdomId
                    , data.Point);
            }
            else
            {
                KingdomsByPoint[data.Point] = kingdom;
            }
        }

        IsKingdomListExpired = false;

        if (KingdomsChanged != null)
            KingdomsChanged();
    }

    /// <summary>
    /// Queued sector requests are only sent once this has started the update loop on the persistent
    /// coroutine runner.
    /// </summary>
    public void StartCoroutine()
    {
        CoreBase.PersistentCoroutines.StartCoroutine(UpdateCoroutine());
    }

    /// <summary>
    /// Anything that is not a wonder monument, including a point with no cached data, opens the
    /// generic dialog with the clicked point, and the sound is chosen from the possibly null
    /// location.
    /// </summary>
    public void LocationClicked(Point pt)
    {
        WorldLocationData location = DataHelper.GetLocationData(pt);

        if (location != null && location.Data != null &&
            location.Data.Type == LocationType.WonderMonument)
        {
            PanelManager.ShowWorldWonderDialog(location);
        }
        else
        {
            PanelManager.ShowWorldLocationDialog(location, pt);
            SoundManager.Instance.PlaySoundByLocationType(location);
        }
    }

    /// <summary>
    /// The demo point takes the current city's kingdom when Z is 0. Any cached real location there
    /// is saved before the demo data overwrites the cache with a deadline 30 seconds ahead.
    /// Matching alliance-city user locations are then moved out of the cache into the side table in
    /// two passes, because removing during enumeration throws.
    /// </summary>
    public void RequestDemoLocation()
    {
        DemoLocationPoint = CoreBase.Game.StudyLocationPoint;
        if(DemoLocationPoint.Z == 0)
            DemoLocationPoint.Z = CoreBase.Game.User.CurrentCity.KingdomId;
        WorldLocationData data;
        if (User.WorldLocations.TryGetValue(DemoLocationPoint, out data))
        {
            _demoOriginalLocations[DemoLocationPoint] = data.Data;
        }

        DemoLocationData = LocationData.GetDemo(DemoLocationPoint);

        User.WorldLocations[DemoLocationPoint] = new WorldLocationData(DemoLocationPoint, DemoLocationData, Time.time + LOCATION_KEEP_TIME);

        if (LocationReceived != null)
            LocationReceived(DemoLocationData);

        var alliance = new List<KeyValuePair<Point, WorldLocationData>>();
        foreach (var locationPair in User.WorldLocations)
        {
            if(locationPair.Value.Data.Type == LocationType.User &&
               LocationHelper.IsAllianceCityPoint(locationPair.Key, DemoLocationPoint))
            {
                alliance.Add(locationPair);
            }
        }
        foreach (var locationPair in alliance)
        {
            User.WorldLocations.Remove(locationPair.Key);
            _demoOriginalLocations[locationPair.Key] = locationPair.Value.Data;
        }
    }

    /// <summary>
    /// The statics are cleared before the originals are announced. If nothing was saved for the
    /// demo point, an empty location is announced so views clear it.
    /// </summary>
    public void RemoveDemoLocation()
    {
        if (DemoLocationPoint == null)
            return;

        User.WorldLocations.Remove(DemoLocationPoint);

        var point = DemoLocationPoint;
        
        DemoLocationData = null;
        DemoLocationPoint = null;

        if (!_demoOriginalLocations.ContainsKey(point))
        {
            LocationReceived(LocationData.GetEmpty(point));
        }

        // Each saved original goes back into the cache and is announced; a null original is
        // announced as empty instead. The side table is emptied at the end.
        foreach (var orLocation in _demoOriginalLocations)
        {
            if (orLocation.Value != null)
            {
                User.WorldLocations[orLocation.Key] = new WorldLocationData(orLocation.Key, orLocation.Value, Time.time + LOCATION_KEEP_TIME);
                if (LocationReceived != null)
                    LocationReceived(orLocation.Value);
            }
            else
            {
                LocationReceived(LocationData.GetEmpty(orLocation.Key));
            }
        }

        _demoOriginalLocations.Clear();
    }

    public void SubscribeSectors(List<Point> sectors)
    {
        CoreBase.Server.Kingdom.AddWatch(sectors);
    }

    /// <summary>
    /// Reuses the watch call with an empty list.
    /// </summary>
    public void UnSubscribeSectors()
    {
        CoreBase.Server.Kingdom.AddWatch(new List<Point>());
    }

    /// <summary>
    /// True when DataHelper finds a Backward march for this city at the location's point.
    /// </summary>
    public bool IsMyResourceLocation(WorldLocationData location, int myCityId)
    {
        MarchData march = DataHelper.GetMarchByPoint(location.Data.Point, myCityId, MarchDirection.Backward);
        return march != null;
    }

    /// <summary>
    /// ActualizeKingdomId may rewrite the point through ref. A kingdom other than the current one
    /// must be in KingdomsById, or a warning is shown and nothing moves. Both paths end by closing
    /// all panels and showing the point with the offset; with showWarning this waits for the user
    /// to confirm.
    /// </summary>
    public void NavigateToLocation(Point point, bool showWarning = true, Vector2 offset = default(Vector2))
    {
        KingdomView_v2.Instance.ActualizeKingdomId(ref point);

        KingdomData k;
        if (point.Z != KingdomView_v2.Instance.CurrentKingdomId &&
            !CoreBase.Game.KingdomManager.KingdomsById.TryGetValue(point.Z, out k))
        {
            PanelManager.ShowKingdomNotExistsWarning(point.Z);
            return;
        }

        if (showWarning)
        {
            PanelManager.OpenAlertDialog(new PanelManager.AlertDialogData()
            {
                Caption = Message.Attention,
                Text = string.Format(Message.YouSureYouWantToGoToTheseCoordinates, point.X, point.Y),
                YesAction = () =>
                {
                    PanelManager.CloseAll(true);
                    KingdomView_v2.ShowLocation(point, offset, true);
                },
                YesText = Common.Yes,
                NoAction = PanelManager.Back,
                NoText = Common.Noo,
                Point = point
            });
        }
        else
        {
            PanelManager.CloseAll(true);
            KingdomView_v2.ShowLocation(point, offset, true);
        }
    }

    /// <summary>
    /// Replays cached locations and wall points of the requested sectors' 32 cells at once, then
    /// queues each sector that has no live deadline. For example, asking for the same sector twice
    /// within 30 seconds queues it once; the second call only replays the cache.
    /// </summary>
    public void RequestKingdomSectorsFromCache(List<Point> data)
    {
        if (CoreBase.Game == null || CoreBase.Game.User == null)
        {
            return;
        }

        var locationsFromCache = new Dictionary<Point, LocationData>();
        var wallsFromCache = new List<Point>();
        for (int i = 0; i < data.Count; i++)
        {
            var pt = data[i];
            TraverseSectorPoints(pt, point =>
            {
                WorldLocationData worldLocationData;
                if (CoreBase.Game.User.WorldLocations.TryGetValue(point, out worldLocationData) &&
                    worldLocationData != null)
                {
                    locationsFromCache.Add(worldLocationData.Point, worldLocationData.Data);
                }

                Dictionary<int, WallFlags> allianceCityWallData;
                if (CoreBase.Game.User.AllianceCityWallPoints.TryGetValue(point, out allianceCityWallData)
                    && allianceCityWallData != null)
                {
                    wallsFromCache.Add(new Point(point));
                }
            });

            if (_lastRequestedSectors.ContainsKey(pt))
                continue;
            
            _lastRequestedSectors[pt] = Time.time + LOCATION_KEEP_TIME;
            _sectorsToRequest.Add(pt);
        }

        if (LocationsReceived != null && locationsFromCache.Count > 0)
        {
            LocationsReceived(locationsFromCache);
        }
        if (AllianceCityWallLocationsReceived != null && wallsFromCache.Count > 0)
        {
            AllianceCityWallLocationsReceived(wallsFromCache);
        }
    }

    /// <summary>
    /// Plain Update changes are ignored. For other change types, cached user locations that belong
    /// to an alliance and wall points are re-announced. On Remove every such location and point is
    /// sent; otherwise only those of the user's own alliance.
    /// </summary>
    private void AllianceUpdateHandler(UpdateTypes type)
    {
        if (type == UpdateTypes.Update)
            return;
        if (LocationsReceived != null)
        {
            var received = new Dictionary<Point, LocationData>();
            foreach (var pair in User.WorldLocations)
            {
                var user = pair.Value.Data.User;
                if (user == null)
                    continue;

                var alliance = user.Alliance;
                if (alliance == null)
                    continue;

                if (type == UpdateTypes.Remove ||
                    alliance.Id == User.Alliance.Id)
                    received.Add(pair.Key, pair.Value.Data);
            }

            if (received.Count > 0)
                LocationsReceived(received);
        }
        
        if (AllianceCityWallLocationsReceived != null)
        {
            var received = new List<Point>();
            foreach (var pair in User.AllianceCityWallPoints)
            {
                if (type == UpdateTypes.Remove ||
                    pair.Value.ContainsKey(User.Alliance.Id))
                    received.Add(pair.Key);
            }

            if (received.Count > 0)
                AllianceCityWallLocationsReceived(received);
        }
    }

    /// <summary>
    /// Requests the single cell from X to X+1 and Y to Y+1 at the wonder coordinates of the given
    /// kingdom.
    /// </summary>
    public void GetWonderLocationData(int kingdomId)
    {
        CoreBase.Server.Kingdom.RequestLocations(kingdomId, _wonderLocationPoint.X, _wonderLocationPoint.X + 1, _wonderLocationPoint.Y, _wonderLocationPoint.Y + 1);
    }

    public void GetThroneLocationData()
    {
        CoreBase.Server.Kingdom.RequestLocations(DataHelper.ThroneKingdomId, _wonderLocationPoint.X, _wonderLocationPoint.X + 1, _wonderLocationPoint.Y, _wonderLocationPoint.Y + 1);
    }

    /// <summary>
    /// The kingdom comes from the current city's point.
    /// </summary>
    public void GetLocationData(int x, int y)
    {
        CoreBase.Server.Kingdom.RequestLocations(User.CurrentCity.Point.Z, x, x + 1, y, y + 1);
    }

    /// <summary>
    /// Only the first wonder monument or throne building in the list is forwarded; the break skips
    /// the rest.
    /// </summary>
    private void KingdomLocationUpdateHandler(KingdomsLocationData v)
    {
        for (int locationIndex = 0; locationIndex < v.Locations.Count; locationIndex++)
        {
            var location = v.Locations[locationIndex];
            if (location.Type == LocationType.WonderMonument || location.Type == LocationType.ThroneBuilding)
            {
                if (WonderLocationReceived != null)
                {
                    WonderLocationReceived(location);
                }

                break;
            }
        }
    }

    private void ClanShotSuccessHandler(UserData u)
    {
        if (CityClanGunned != null)
            CityClanGunned(u.Location);
    }

    /// <summary>
    /// Skipped when IsFast is set. Otherwise throne data and both kingdom maps are dropped, and the
    /// view's kingdom id is set to -1 if the view exists. The location cache is left for
    /// ClearCache.
    /// </summary>
    private void GameStoppedHandler()
    {
        if (CoreBase.Game.IsFast)
        {
            return;
        }

        ThroneWinners = null;
        ThroneWinnerIndicator = null;
        KingdomsByPoint.Clear();
        KingdomsById.Clear();
        if (KingdomView_v2.Instance)
            KingdomView_v2.Instance.CurrentKingdomId = -1;
    }
}
