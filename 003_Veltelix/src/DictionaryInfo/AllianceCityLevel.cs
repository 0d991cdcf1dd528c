/*
 * One alliance city level: its id and a map from boost type to boost value, filled from the
 * "boosts" array, where a repeated boost type keeps the last value.
 */
using System.Collections.Generic;
using Braredex.Vikings.Server.API.Dictionary;
using SimpleJson;

namespace DictionaryInfo {
    public class AllianceCityLevel {
        public readonly Dictionary<BoostType, float> Boosts = new Dictionary<BoostType, float>(EnumComparer.BoostType);
        public AllianceCityLevel(JSONNode data) {
            Id = data["id"].AsInt;
            var arr = data["boosts"].AsArray;
            foreach (var json in arr) {
                Boosts[(BoostType) json["boostType"].AsInt] = json["boostValue"].AsFloat;
            }
        }

        public int Id { get; protected set; }
    }
}
