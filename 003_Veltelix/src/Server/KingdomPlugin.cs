/*
 * Exchanges world-map data with the server. Outgoing requests ask for locations, sectors, kingdom
 * lists, shields and defender counts, and incoming messages are parsed into data objects and
 * raised as events. A Point's Z carries the kingdom id throughout, both when sectors are grouped
 * or sent and when a point is rebuilt from a defenders-count reply. Location searches use Send
 * with a second code naming the reply, which the constructor maps to WorldLocations, while the
 * other requests go through SendAndWait. Most handlers do nothing unless their event has
 * subscribers.
 */
using System.Collections.Generic;
using Data;
using Braredex.Vikings.Server.API.Dictionary;
using SimpleJson;
using UnityEngine;

namespace Server
{
    public class KingdomPlugin : BasePlugin
    {
        public event ParameterHandler<KingdomListData> KingdomListEvent;
        public event ParameterHandler<WorldSectorData> SectorUpdateEvent;
        public event ParameterHandler<LocationData> LocationUpdateEvent;
        public event ParameterHandler<AllianceCityWallSectorData> AllianceCityWallSectorUpdateEvent;
        public event ParameterHandler<AllianceCityWallLocationsData> AllianceCityWallLocationsUpdateEvent;
        public event ParameterHandler<WorldSectorData> WorldLocationsUpdateEvent;
        public event ParameterHandler<KingdomsLocationData> KingdomLocationsUpdateEvent;
        public event ParameterHandler<Data.UserData> ClanShotSuccessEvent;
        /// <summary>
        /// Passes the map point rebuilt from x, y and kid together with the defender count read
        /// from dc.
        /// </summary>
        public event Parameter2Handler<Point, int> DefendersCountEvent;

        public const string RQ_KINGDOM_LOCATIONS = "act.klc";
        public const string RQ_KINGDOM_SEARCH_LOCATIONS = "act.ksl";
        public const string RQ_KINGDOM_SECTORS = "act.kns";
        public const string RQ_KINGDOM_SECTORS_TUTORIAL = "act.knt";
        public const string RQ_GET_WORLD_LOCATIONS_BY_TYPE = "act.ksl";
        public const string RQ_GET_WORLD_LOCATIONS_BY_TYPES = "act.ksl2";
        public const string RQ_SECTORS_ADD_WATCH = "act.sca";
        public const string RQ_KINGDOM_LIST = "act.knd";
        public const string RQ_SCAN_SHIELD = "act.ssb";
        public const string RQ_LOCATION_SHIELD = "act.lsh";
        public const string RQ_DEFENDERS_COUNT = "cap.dfc";

        public const string RS_KINGDOM_UPDATE = "knd.upd";
        public const string RS_KINGDOM_LIST = "wld.knd";
        public const string RS_SECTOR_UPDATE = "wld.upd";
        public const string RS_WORLD_LOCATIONS = "wld.lcn";
        public const string RS_WORLD_LOCATIONS_BY_TYPES = "wld.lcn2";
        public const string RS_LOCATION_UPDATE = "lcn.upd";
        public const string RS_WALL_SECTOR_UPDATE = "wll.upd";
        public const string RS_WALL_LOCATION_UPDATE = "lcw.upd";
        public const string RS_DEFENDERS_COUNT = "cap.ldc";

        public KingdomPlugin(ServerController server) : base(server)
        {
            Server.AddServerEventListener(RS_KINGDOM_LIST, KingdomList);
            Server.AddServerEventListener(RS_SECTOR_UPDATE, SectorUpdate);
            Server.AddServerEventListener(RS_LOCATION_UPDATE, LocationUpdate);
            Server.AddServerEventListener(RS_WALL_SECTOR_UPDATE, AllianceCityWallSectorUpdate);
            Server.AddServerEventListener(RS_WALL_LOCATION_UPDATE, AllianceCityWallLocationUpdate);
            Server.AddServerEventListener(RS_WORLD_LOCATIONS, WorldLocations);
            // The single-type and multi-type search replies go to the same handler, so both
            // surface through WorldLocationsUpdateEvent.
            Server.AddServerEventListener(RS_WORLD_LOCATIONS_BY_TYPES, WorldLocations);
            Server.AddServerEventListener(RS_KINGDOM_UPDATE, KingdomLocationsUpdate);
            // This code is filtered in its handler, so only one points type reaches
            // ClanShotSuccessEvent.
            Server.AddServerEventListener("pop.add", ClanShotSuccessHandler);
            Server.AddServerEventListener(RS_DEFENDERS_COUNT, DefendersCountHandler);
        }

        private void LocationUpdate(SocketEventData data)
        {
            if (LocationUpdateEvent != null)
            {
                // Every element of cs is raised as its own LocationData, each stamped with this
                // message's receive time.
                JSONArray cs = data.Data["cs"].AsArray;

                for (int i = 0; i < cs.Count; i++)
                {
                    LocationUpdateEvent(new LocationData(cs[i], data.ReceiveTime));
                }
            }
        }

        private void AllianceCityWallLocationUpdate(SocketEventData data)
        {
            if (AllianceCityWallLocationsUpdateEvent != null)
            {
                AllianceCityWallLocationsUpdateEvent(new AllianceCityWallLocationsData(data.Data));
            }
        }

        private void WorldLocations(SocketEventData data)
        {
            if (WorldLocationsUpdateEvent != null)
            {
                WorldLocationsUpdateEvent(new WorldSectorData(data));
            }
        }

        private void KingdomLocationsUpdate(SocketEventData data)
        {
            if (KingdomLocationsUpdateEvent != null)
            {
                KingdomLocationsUpdateEvent(new KingdomsLocationData(data));
            }
        }

        private void ClanShotSuccessHandler(SocketEventData data)
        {
            // can be used for clan shot so far
            if (data.GetInt("t") != (int) PointsType.RegaliaWallClaim)
            {
                // Messages of any other type return here before subscribers are checked, so they
                // raise nothing.
                return;
            }

            if (ClanShotSuccessEvent != null)
            {
                ClanShotSuccessEvent(new Data.UserData(data.Data["usr"]));
            }
        }

        private void DefendersCountHandler(SocketEventData data)
        {
            if (DefendersCountEvent != null)
            {
                // Z of the raised point holds kid, matching how RequestDefendersCount sends Z.
                DefendersCountEvent(new Point(data.GetInt("x"), data.GetInt("y"), data.GetInt("kid")), data.GetInt("dc"));
            }
        }

        public void RequestLocations(int kingdomId, int x1, int x2, int y1, int y2)
        {
            SendAndWait(RequestBuilder.Build(RQ_KINGDOM_LOCATIONS)
                .AddParam("kid", kingdomId)
                .AddParam("x1", x1)
                .AddParam("x2", x2)
                .AddParam("y1", y1)
                .AddParam("y2", y2));
        }

        public void RequestSectors(IEnumerable<Point> sectors)
        {
            // Groups sectors by the kingdom id in Z so that one request is sent per kingdom. For
            // example, (1,2,5), (3,4,5) and (0,0,7) yield two requests: kid 5 with two sectors and
            // kid 7 with one. An empty input sends nothing.
            Dictionary<int, List<Point>> kingdoms = new Dictionary<int, List<Point>>();

            foreach (Point sector in sectors)
            {
                if (!kingdoms.ContainsKey(sector.Z))
                {
                    kingdoms[sector.Z] = new List<Point>();
                }

                kingdoms[sector.Z].Add(sector);
            }

            foreach (KeyValuePair<int, List<Point>> keyValuePair in kingdoms)
            {
                // The request code is chosen per kingdom from the tutorial state at send time: the
                // normal code once ForceTutorialFinished is true, the tutorial code before that.
                RequestBuilder request = RequestBuilder.Build(TutorialManager.Instance.ForceTutorialFinished ? RQ_KINGDOM_SECTORS : RQ_KINGDOM_SECTORS_TUTORIAL);
                JSONArray sectorsList = new JSONArray();
                for (int i = 0; i < keyValuePair.Value.Count; i++)
                {
                    Point sector = keyValuePair.Value[i];
                    JSONClass jSector = new JSONClass();
                    // Coordinates are rounded to whole numbers, so 2.6 becomes 3. The kingdom id
                    // is sent once per request rather than per sector.
                    jSector["x"] = Mathf.RoundToInt(sector.X);
                    jSector["y"] = Mathf.RoundToInt(sector.Y);

                    sectorsList.Add(jSector);
                }

                SendAndWait(request.AddParam("sec", sectorsList)
                    .AddParam("kid", keyValuePair.Key));
            }
        }

        public void SearchLocations(LocationType locType, CityType cityType, int minLvl, int maxLvl)
        {
            // Here cid carries the CityType value, whereas RequestWorldLocations sends a city id
            // under the same key with the same request code.
            Send(RequestBuilder.Build(RQ_KINGDOM_SEARCH_LOCATIONS, RS_WORLD_LOCATIONS)
                .AddParam("lid", (int) locType)
                .AddParam("cid", (int) cityType)
                .AddParam("i", minLvl)
                .AddParam("a", maxLvl));
        }

        public void ScanShield(int kingdomId, int x, int y, bool money)
        {
            SendAndWait(RequestBuilder.Build(RQ_SCAN_SHIELD)
                .AddParam("kid", kingdomId)
                .AddParam("x", x)
                .AddParam("y", y)
                .AddParam("m", money));
        }

        private void SectorUpdate(SocketEventData data)
        {
            if (SectorUpdateEvent != null)
            {
                SectorUpdateEvent(new WorldSectorData(data));
            }
        }

        private void AllianceCityWallSectorUpdate(SocketEventData data)
        {
            if (AllianceCityWallSectorUpdateEvent != null)
            {
                AllianceCityWallSectorUpdateEvent(new AllianceCityWallSectorData(data));
            }
        }

        private void KingdomList(SocketEventData data)
        {
            if (KingdomListEvent != null)
            {
                KingdomListEvent(new KingdomListData(data.Data));
            }
        }

        public void RequestWorldLocations(int cityId, int minLevel, int maxLevel, LocationType type)
        {
            // Uses the same request and reply codes as SearchLocations, with the location type
            // cast to int under lid.
            Send(RequestBuilder.Build(RQ_KINGDOM_SEARCH_LOCATIONS, RS_WORLD_LOCATIONS)
                .AddParam("cid", cityId)
                .AddParam("i", minLevel)
                .AddParam("a", maxLevel)
                .AddParam("lid", ((int) type)));
        }

        public void RequestWorldLocationsByTypes(int cityId, int minLevel, int maxLevel, List<LocationType> types, LocationKind locationKind)
        {
            // Each type becomes its integer value in one array sent under lid, so an empty list
            // sends an empty array.
            JSONArray locationTypeIds = new JSONArray();
            for (int i = 0; i < types.Count; i++)
            {
                locationTypeIds.Add((int) types[i]);
            }

            Send(RequestBuilder.Build(RQ_GET_WORLD_LOCATIONS_BY_TYPES, RS_WORLD_LOCATIONS_BY_TYPES)
                .AddParam("cid", cityId)
                .AddParam("i", minLevel)
                .AddParam("a", maxLevel)
                .AddParam("lid", locationTypeIds)
                .AddParam("mlk", (int) locationKind));
        }

        public void AddWatch(List<Point> sectors)
        {
            RequestBuilder request = RequestBuilder.Build(RQ_SECTORS_ADD_WATCH);
            JSONArray watchSectors = new JSONArray();

            // An empty list still sends the watch request, only without the sec parameter.
            if (sectors.Count == 0)
            {
                SendAndWait(request);
                return;
            }

            for (int i = 0; i < sectors.Count; i++)
            {
                Point sector = sectors[i];
                // Unlike RequestSectors, every sector goes into a single request with its own kid,
                // and x and y are not rounded.
                JSONClass jSector = new JSONClass();
                jSector["x"] = sector.X;
                jSector["y"] = sector.Y;
                jSector["kid"] = sector.Z;
                watchSectors.Add(jSector);
            }

            SendAndWait(request.AddParam("sec", watchSectors));
        }

        public void RequestKingdoms()
        {
            SendAndWait(RequestBuilder.Build(RQ_KINGDOM_LIST));
        }

        public void LocationShield(int cityId, string marchKey, int itemId, int count)
        {
            // The march is identified by its string key under mkk, along with the item and count
            // to apply.
            SendAndWait(RequestBuilder.Build(RQ_LOCATION_SHIELD)
                .AddParam("cid", cityId)
                .AddParam("mkk", marchKey)
                .AddParam("iid", itemId)
                .AddParam("c", count));
        }

        public void RequestDefendersCount(Point point)
        {
            // Z of the point is sent as the kingdom id, the same layout DefendersCountHandler
            // reads back.
            SendAndWait(RequestBuilder.Build(RQ_DEFENDERS_COUNT)
                .AddParam("x", point.X)
                .AddParam("y", point.Y)
                .AddParam("kid", point.Z));
        }
    }
}
