/*
 * Holds the armor presents as a cached array of EmperorPresentArmorData read from the "arm" key.
 */
using SimpleJson;

namespace Data {
    public class EmperorPresentArmorsData : BaseData {
        public EmperorPresentArmorsData(JSONNode data) : base(data) {
        }

        public ArrayData<EmperorPresentArmorData> Presents {
            get { return GetCached<ArrayData<EmperorPresentArmorData>>("arm"); }
        }
    }
}
