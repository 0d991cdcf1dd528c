/*
 * Exposes a throne winner indicator from server JSON: a timer id, a winner flag and a dignity id,
 * each read through cached BaseData getters.
 */
using SimpleJson;

namespace Data {
    public class ThroneWinnerIndicatorData : BaseData {
        public ThroneWinnerIndicatorData(JSONNode data) : base(data) { }

        public int TimerId {
            get { return GetCachedInt("tid"); }
        }

        public bool IsWinner {
            get { return GetCachedBool("win"); }
        }

        public int DignityId {
            get { return GetCachedInt("did"); }
        }
    }
}
