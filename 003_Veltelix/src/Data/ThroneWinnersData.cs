/*
 * Models throne winner lists received as JSON. ActiveThroneWinnersData reads a kingdom id and an
 * array of ThroneWinnerUserData, and finds the active winner at a map point. Its Emperor is that
 * search run at DataHelper.ThroneKingdomPoint. AllTimeThroneWinnersData adds a server total and
 * returns every winner at a point, active or expired. Each winner entry sorts newest date first,
 * and calling Expire on it marks it expired locally, which turns IsActive false.
 */
using System.Collections.Generic;
using SimpleJson;

namespace Data {
    public class ActiveThroneWinnersData : BaseData {
        public ActiveThroneWinnersData(JSONNode data) : base(data) {}

        public int KingdomId {
            get { return GetCachedInt("kid"); }
        }

        public ArrayData<ThroneWinnerUserData> All {
            get { return GetCached<ArrayData<ThroneWinnerUserData>>("win"); }
        }

        public ThroneWinnerUserData Emperor {
            get { return FindCurrentWinner(DataHelper.ThroneKingdomPoint); }
        }

        /// <summary>
        /// Scans in list order and returns the first active entry whose X and Y match; a Z value on
        /// the point is never compared. Returns null when nothing matches.
        /// </summary>
        public ThroneWinnerUserData FindCurrentWinner(Point pt){
            var l = All.List;
            for (int i = 0, length = l.Count; i < length; i++) {
                var data = l[i];
                if (data.X != pt.X || data.Y != pt.Y) continue;
                if (data.IsActive)
                    return data;
            }
            return null;
        }
    }

    public class AllTimeThroneWinnersData : ActiveThroneWinnersData {
        public int ServerTotalCount {
            get { return GetCachedInt("ttl"); }
        }
        public AllTimeThroneWinnersData(JSONNode data) : base(data) { }

        /// <summary>
        /// Collects every entry at the point in list order, ignoring the expired flag. The result
        /// is an empty list, not null, when none match.
        /// </summary>
        public List<ThroneWinnerUserData> FindWinners(Point pt) {
            var l = All.List;
            var list = new List<ThroneWinnerUserData>(5);
            for (int i = 0; i < l.Count; i++) {
                var data = l[i];
                if (data.X != pt.X || data.Y != pt.Y)
                    continue;
                list.Add(data);
            }

            return list;
        }
    }

    public class ThroneWinnerUserData : BaseData, System.IComparable<ThroneWinnerUserData> {
        public ThroneWinnerUserData(JSONNode data) : base(data) {}

        public int X { get { return GetCachedInt("x"); } }
        public int Y { get { return GetCachedInt("y"); } }
        public Braredex.Vikings.Server.API.Dictionary.LocationType Location { get { return (Braredex.Vikings.Server.API.Dictionary.LocationType) GetCachedInt("lid"); } }
        /// <summary>
        /// Active is the inverse of the "ie" flag, which Expire sets to true.
        /// </summary>
        public bool IsActive { get { return !GetCachedBool("ie"); } }
        public double CaptureDuration { get { return GetCachedDouble("cd"); } }
        public uint Date { get { return GetCachedUInt("t"); } }
        public int DignityId { get { return GetCachedInt("did"); } }
        public UserData User { get { return GetCached<UserData>("usr"); } }

        public int CompareTo(ThroneWinnerUserData other) {
            if (ReferenceEquals(null, other))
                return 1;
            if (ReferenceEquals(this, other))
                return 0;
            // Compares the other date with this one, reversing the natural order so a sort puts
            // later dates first. For example, this Date 200 against other Date 100 gives
            // 100.CompareTo(200) = -1. A null other compares as smaller.
            return other.Date.CompareTo(Date);
        }

        public void Expire() {
            SetCached("ie", true);
        }
    }
}
