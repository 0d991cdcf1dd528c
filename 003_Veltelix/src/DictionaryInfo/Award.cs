/*
 * Award entry from JSON with an id, a probability and the presents that AwardBase.Create can
 * build.
 */
using System.Collections.Generic;
using Braredex.Vikings.Server.API.Dictionary;
using SimpleJson;

namespace DictionaryInfo {
    public class Award {
        public readonly List<AwardBase> List = new List<AwardBase>();
        public Award(JSONNode data) {
            Id = data["_id"].AsInt;
            Probability = data["probability"].AsInt;
            var arr = data["presents"].AsArray;
            foreach (var json in arr) {
                var award = AwardBase.Create(json);
                // Presents for which Create returns null are dropped, so List can be shorter than
                // the JSON array.
                if (award != null) {
                    List.Add(award);
                }
            }
        }
        public int Id { get; private set; }
        public int Probability { get; private set; }
    }
}
