/*
 * Wraps an event carrying a city id ("cid") and one counselor ("csl"), both read through
 * BaseData's cached getters.
 */
namespace Data
{
    public class CounselorEventData : BaseData
    {
        public CounselorEventData(SimpleJson.JSONNode data) : base(data)
        {   
        }

        /// <summary>Id города</summary>
        public int CityId
        {
            get { return GetCachedInt("cid"); }
        }

        /// <summary>Советник</summary>
        public CounselorData Counselor
        {
            get { return GetCached<CounselorData>("csl"); }
        }
    }
}
