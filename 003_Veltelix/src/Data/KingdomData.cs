/*
 * Describes a kingdom: its id and map point are copied into fields when constructed, while name,
 * skin, king, registration time and dignity are read from the data on access.
 */
using System;
using Braredex.Vikings.Server.API;

namespace Data
{
    public class KingdomData : BaseData
    {
        public int KingdomId;
        public Point Point;

        public KingdomData(SimpleJson.JSONNode data) : base(data)
        {
            KingdomId = data["kid"].AsInt;
            // The point's third coordinate is 0 here, unlike location points, which carry the
            // kingdom id.
            Point = new Point(data["x"].AsInt, data["y"].AsInt, 0);
        }

        public int SkinId
        {
            get { return GetCachedInt("sid"); }
        }

        public int LocationsCount
        {
            get { return GetCachedInt("cts"); }
        }

        public string Name
        {
            get { return GetCachedString("n"); }
        }

        public int WonderType
        {
            get { return GetCachedInt("wid"); }
        }

        public UserData King
        {
            get { return GetCached<UserData>("usr"); }
        }

        public DateTime Registered
        {
            get { return Helper.UnixTimeToLocal(GetCachedUInt("r")); }
        }

        public EffectDignityData Dignity
        {
            get { return GetCached<EffectDignityData>("dgn"); }
        }

        public KingdomHelper.KingdomInfo GetSkin()
        {
            return KingdomHelper.GetKingdom(KingdomId);
        }

        public override void Update(BaseData data)
        {
            // An update without "dgn" means the dignity is gone, so it is cleared before
            // base.Update applies the rest.
            if (!data.Contains("dgn")) ResetDignity();
            base.Update(data);
        }

        public void ResetDignity()
        {
            // Nothing is cleared when there is no dignity or its Id is 0.
            if (Dignity != null && Dignity.Id != 0)
            {
                SetCached("dgn", (EffectDignityData) null);
            }
        }
    }
}
