/*
 * Parses a user's profile statistics from JSON. UserRatingData wraps one rating entry with its
 * type, value and place. The UserStatistic constructor copies the "stt" array into Statistics,
 * keyed by statistic type, and reads the VIP level and last visit once. It then turns each "rtn"
 * entry into a UserRatingData indexed by rating type. User, hero, counselor and ace stay as lazily
 * cached getters.
 */
using System.Collections.Generic;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using SimpleJson;
using UnityEngine;

namespace Data {
    public class UserRatingData : BaseData {
        public UserRatingData(JSONNode data) : base(data) { }

        public RatingType Type { get { return (RatingType)GetCachedInt("rid"); } }
        public double Value { get { return GetCachedDouble("c"); } }
        public int Place { get { return GetCachedInt("p"); } }
    }

    public class UserStatistic: BaseData {
        public readonly Dictionary<StatisticType, double> Statistics = new Dictionary<StatisticType, double>(EnumComparer.StatisticType);
        public Dictionary<RatingType, UserRatingData> Ratings = new Dictionary<RatingType, UserRatingData>(EnumComparer.RatingType);

        public UserStatistic(JSONNode data) : base(data) {
            var dataJsons = GetJsonNode("stt").AsArray;
            foreach (var json in dataJsons) {
                // Assigning through the indexer means a repeated statistic id keeps its last value
                // instead of throwing.
                Statistics[(StatisticType) json["sid"].AsInt] = json["c"].AsDouble;
            }
            UserVipLevel = GetJsonNode("vl").AsInt;
            LastVisit = GetJsonNode("lv").AsInt;

            dataJsons = GetJsonNode("rtn").AsArray;
            foreach (var json in dataJsons) {
                var data2 = new UserRatingData(json);
                // A later rating of the same type replaces an earlier one.
                Ratings[data2.Type] = data2;
            }
        }

        public UserData User { get { return GetCached<UserData>("usr"); } }
        public HeroData Hero { get { return GetCached<HeroData>("her"); } }
        public int UserVipLevel { get; private set;}
        public int LastVisit { get; private set; }

        /// <summary>
        /// Counselor presence depends only on whether the cached "csl" lookup returns null.
        /// </summary>
        public bool HasCounselor { get { return Counselor != null; } }
        public CounselorData Counselor { get { return GetCached<CounselorData>("csl"); } }
        public BattleAce Ace { get { return GetCached<BattleAce>("ace"); } }
    }
}
