/*
 * Popup record that reads its popup, city and building ids from "pid", "cid" and "bid" through the
 * base cache.
 */
using SimpleJson;

namespace Data
{
    public class PopupData : BaseData
    {
        public PopupData(JSONNode data) : base(data) { }

        public int Id { get { return GetCachedInt("pid"); } }

        public int CityId { get { return GetCachedInt("cid"); } }

        public int BuildingId { get { return GetCachedInt("bid"); } }
    }
}
