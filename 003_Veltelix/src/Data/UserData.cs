/*
 * Wraps a user record from server JSON behind the IUser interface. Ids, levels, power, location,
 * alliance and city phantom are read through cached BaseData getters. Name and Photo prefer one
 * key and fall back to a second key when the first is null or empty. UserExtension adds an
 * alliance check that works on any IUser.
 */
using System.Collections.Generic;
using SimpleJson;
using UnityEngine;

namespace Data {
    public class UserData : BaseData, IUser {
        public UserData(JSONNode data) : base(data) { }
        public int Id { get { return GetCachedInt("uid"); } }
        public int Fraction { get { return GetCachedInt("fid"); } }
        public int UserLevel { get { return GetCachedInt("ul"); } }
        public int CityLevel { get { return GetCachedInt("cl"); } }
        public double PowerTotal { get { return GetCachedDouble("pwr"); } }
        public int VipLevel { get { return GetCachedInt("vl"); } }
        public string Name {
            get {
                string fullName = GetCachedString("fn");
                // For example, an empty "fn" returns whatever "f" holds.
                return string.IsNullOrEmpty(fullName) ? GetCachedString("f") : fullName;
            }
        }
        public string Photo {
            get {
                string photo = GetCachedString("ph");
                return string.IsNullOrEmpty(photo) ? GetCachedString("p") : photo;
            }
        }
        public LocationData Location { get { return GetCached<LocationData>("lcn"); } }

        public AllianceData Alliance { get { return GetCached<AllianceData>("aln"); } }
        public CityPhantomData CityPhantom { get { return GetCached<CityPhantomData>("phn"); } }

        public uint LastKingdomTeleportUnixTime { get { return GetCachedUInt("lkts"); } }

        public List<int> DignityIds { get { return GetCached<ArrayDataInt>("dgn").List; } }

        public int GetBaseKingdomId() {
            // A city phantom's point Z takes priority as the base kingdom. Otherwise the
            // location's kingdom id is used, which needs Location to be present.
            return CityPhantom != null ? CityPhantom.Point.Z : Location.KingdomId;
        }
    }

    public static class UserExtension {
        public static bool HasAlliance(this IUser user){
            // An alliance whose id is 0 counts as no alliance, the same as a null alliance.
            return user.Alliance != null && user.Alliance.Id != 0;
        }
    }
}
