/*
 * Reads a bonus's type from "bid" and its numeric value from "v", each zero when absent.
 */
using SimpleJson;
using Braredex.Vikings.Server.API;

namespace Data
{
    public class BonusData : BaseData
    {
        public BonusData(JSONNode data)
            : base(data)
        { }

        public BonusType Id { get { return (BonusType) GetCachedInt("bid"); } }
        public float Value { get { return GetCachedFloat("v"); } }
    }
}
