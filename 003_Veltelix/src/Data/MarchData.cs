/*
 * Wraps the server's data for the player's marches. MarchData reads its fields on demand through
 * the base class's cached getters, keyed by short JSON keys. It rebuilds a boost dictionary from
 * the "bst" array at construction and whenever an update carries that key. It also builds a
 * MarchViewData on first request and keeps it until the next Update. MarchEventData turns the
 * "mrq" array of a socket event into MarchData objects and stamps each with the event's city id,
 * which GetViewData later uses to find the start city.
 */
using System;
using SimpleJson;
using System.Collections.Generic;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;

namespace Data
{
    public class MarchData : MarchBaseData
    {
        /// <summary>
        /// Built by GetViewData on first call and dropped on every Update, so the next call
        /// rebuilds it from the current fields.
        /// </summary>
        private MarchViewData _viewData;
        /// <summary>
        /// Keyed by boost id, so when "bst" holds two entries with the same id the later one
        /// replaces the earlier.
        /// </summary>
        public readonly Dictionary<BoostType, LocationBoostData> Boosts = new Dictionary<BoostType, LocationBoostData>(EnumComparer.BoostType);

        public MarchData(JSONNode data, DateTime receiveTime) : base(data, receiveTime)
        {
            // Boosts are filled once here; after construction only Update refreshes them.
            UpdateBoosts();
        }

        public string Key { get { return GetCachedString("mkk"); } }
        public override string TimerKey { get { return Key; } }
        public override MarchDirection Direction { get { return (MarchDirection)GetCachedInt("did"); } }

        public override bool HasHero { get { return GetCachedBool("h"); } }
        public override HeroData Hero { get { return GetCached<HeroData>("her"); } }
        public override int FantomId { get { return GetCachedInt("fid"); } }

        public ArrayData<BattleUnitData> Units { get { return GetCached<ArrayData<BattleUnitData>>("unt"); } }
        /// <summary>
        /// Returns null rather than an empty list when "unt" has no entries, so callers must check
        /// for null.
        /// </summary>
        public override List<BattleUnitData> UnitList { get { return Units.Count > 0 ? Units.List : null; } }

        public override UserData User { get { return GetCached<UserData>("usr"); } }

        /// <summary>
        /// The march target is the location of the user under "usr", not a separate field of the
        /// march.
        /// </summary>
        public override LocationData Location { get { return User.Location; } }

        public BattleResourceData Resources { get { return GetCached<BattleResourceData>("rss"); } }

        public UserData Source { get { return GetCached<UserData>("src"); } }
        public int MiningCapacity { get { return GetCachedInt("c"); } }
        public int MiningSpeed { get { return GetCachedInt("m"); } }
        public int MinedGold { get { return GetCachedInt("g"); } }
        public CompetitionMonsterData Monster { get { return GetCached<CompetitionMonsterData>("mns"); } }

        public override void Update(BaseData data)
        {
            base.Update(data);
            // The cached view is cleared whatever fields changed, because any of them may feed it.
            _viewData = null;
            // Boosts are rebuilt only when the update carries "bst"; otherwise the previous
            // entries stay.
            if (data.Contains("bst"))
            {
                UpdateBoosts();
            }
        }

        public MarchViewData GetViewData()
        {
            if (_viewData == null)
            {
                _viewData = new MarchViewData();
                _viewData.HasHero = HasHero;
                // Views built by this class are always marked as the player's own march.
                _viewData.IsMyMarch = true;
                _viewData.IntKey = Key;
                _viewData.Type = Type;
                // Attack and support marches start at the source user's location when "src" has
                // one. Every other type, and those two types without a source location, start at
                // the player's city looked up by CityId.
                switch (_viewData.Type)
                {
                    case MarchType.Attack:
                    case MarchType.Support:
                        UserData user = Source;
                        if (user != null && user.Location != null)
                        {
                            _viewData.StartPoint = Source.Location.Point;
                        }
                        else
                        {
                            _viewData.StartPoint = CoreBase.Game.User.GetCity(CityId).Point;
                        }
                        break;
                    default:
                        _viewData.StartPoint = CoreBase.Game.User.GetCity(CityId).Point;
                        break;
                }
                // The kingdom is taken from the Z coordinate of the start point, whichever branch
                // set it.
                _viewData.KingdomId = _viewData.StartPoint.Z;
                // The start type is User in every case, even when the start point came from the
                // player's city.
                _viewData.StartPointType = LocationType.User;

                LocationData location = Location;
                _viewData.EndPoint = location.Point;
                _viewData.EndPointType = location.Type;

                _viewData.Direction = Direction;
                _viewData.StartTime = StartTime;
                _viewData.EndTime = EndTime;
            }
            return _viewData;
        }

        private void UpdateBoosts()
        {
            // Cleared first so that boosts missing from the new array do not linger.
            Boosts.Clear();
            if (_data.ContainsKey("bst"))
            {
                SimpleJson.JSONArray arr = _data["bst"].AsArray;
                for (int i = 0; i < arr.Count; i++)
                {
                    // Every boost is built with the march's ReceiveTime, so all of them time from
                    // the same moment of receipt.
                    LocationBoostData li = new LocationBoostData(arr[i], ReceiveTime);
                    Boosts[li.Id] = li;
                }
            }
        }
    }

    public class MarchEventData
    {
        /// <summary>
        /// Holds one MarchData per element of "mrq", in array order.
        /// </summary>
        public readonly List<MarchData> List = new List<MarchData>();

        public MarchEventData(Server.SocketEventData data)
        {
            CityId = data.GetInt("cid");
            JSONArray mrq = data.GetArray("mrq");
            // Without "mrq" the list stays empty, but CityId has already been set.
            if (mrq == null)
            {
                return;
            }
            foreach (JSONNode node in mrq)
            {
                MarchData m = new MarchData(node, data.ReceiveTime);
                // The city id comes from the event rather than from each march node, and
                // GetViewData needs it to find the start city.
                m.CityId = CityId;
                List.Add(m);
            }
        }

        public int CityId
        {
            get;
            private set;
        }
    }
}
