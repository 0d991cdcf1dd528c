/*
 * Wraps an event carrying a city id ("cid") and one hero ("her"), both read through the cached
 * getters of BaseData.
 */
namespace Data
{
    public class HeroEventData : BaseData
    {
        public HeroEventData(SimpleJson.JSONNode data) : base(data)
        {      
        }

        /// <summary>Id города</summary>
        public int CityId
        {
            get { return GetCachedInt("cid"); }
        }

        /// <summary>Герой</summary>
        public HeroData Hero
        {
            get { return GetCached<HeroData>("her"); }
        }
    }
}
