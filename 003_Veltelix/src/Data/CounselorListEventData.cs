/*
 * Wraps an event carrying a city id and an array of counselors under "csl". The array is read as
 * ArrayData through the cached getter.
 */
namespace Data
{
    public class CounselorListEventData : BaseData
    {
        public CounselorListEventData(SimpleJson.JSONNode data) : base(data)
        {
        }

        /// <summary>Id города</summary>
        public int CityId
        {
            get { return GetCachedInt("cid"); }
        }

        /// <summary>Список советников</summary>
        public ArrayData<CounselorData> List
        {
            get { return GetCached<ArrayData<CounselorData>>("csl"); }
        }
    }
}
