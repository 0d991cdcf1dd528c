/*
 * Wraps one item present from server JSON. Item id, count and a writable used amount come from
 * cached fields, and the dictionary item is resolved lazily by id.
 */
using SimpleJson;
using UnityEngine;

namespace Data {
    public class EmperorPresentItemData : BaseData {
        public EmperorPresentItemData(JSONNode data) : base(data) {
        }

        public int ItemId {
            get { return GetCachedInt("iid"); }
        }

        public int Count {
            get { return GetCachedInt("c"); }
        }

        public int Used {
            get { return GetCachedInt("u"); }
            set { SetCached("u", value); }
        }

        private DictionaryInfo.Item _item;
        public DictionaryInfo.Item Item {
            get {
                // An id missing from the dictionary leaves the field null, so the lookup repeats
                // on later reads.
                if (_item == null)
                    CoreBase.Game.Dictionary.Items.TryGetValue(ItemId, out _item);
                return _item;
            }
        }
    }
}
