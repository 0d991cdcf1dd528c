/*
 * Holds the item presents as a cached array of EmperorPresentItemData read from the "prs" key.
 */
using SimpleJson;

namespace Data {
    public class EmperorPresentItemsData : BaseData {
        public EmperorPresentItemsData(JSONNode data) : base(data) {
        }

        public ArrayData<EmperorPresentItemData> Presents {
            get { return GetCached<ArrayData<EmperorPresentItemData>>("prs"); }
        }
    }
}
