/*
 * Wraps one armor present entry from server JSON. Armor id and material class are read through
 * cached BaseData getters, and the taken flag can be written back. The matching dictionary armor
 * is resolved lazily from the id.
 */
using SimpleJson;
using UnityEngine;
using Braredex.Vikings.Server.API.Dictionary;

namespace Data {
    public class EmperorPresentArmorData : BaseData {
        public EmperorPresentArmorData(JSONNode data) : base(data) {
        }

        public int ArmorId {
            get { return GetCachedInt("aid"); }
        }

        public MaterialClassType MaterialClass {
            get { return (MaterialClassType) GetCachedInt("c"); }
        }

        public bool IsTaken {
            get { return GetCachedBool("t"); }
            set { SetCached("t", value); }
        }

        private DictionaryInfo.Armor _armor;
        public DictionaryInfo.Armor Armor {
            get {
                // On a miss TryGetValue writes null, so the lookup runs again on each later read.
                if (_armor == null)
                    CoreBase.Game.Dictionary.Armors.TryGetValue(ArmorId, out _armor);
                return _armor;
            }
        }
    }
}
