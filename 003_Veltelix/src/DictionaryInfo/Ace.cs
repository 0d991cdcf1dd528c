/*
 * Dictionary entry for an ace, built from JSON. Id, pantheon type, icon and image are read
 * directly, and each entry of the "levels" array becomes an AceLevel indexed by its own id.
 */
using System.Collections.Generic;
using Braredex.Vikings.Server.API.Pantheon;
using SimpleJson;

namespace DictionaryInfo {
    public class Ace {
        public readonly Dictionary<int, AceLevel> Levels = new Dictionary<int, AceLevel>(10);

        public Ace(JSONNode data) {
            Id = data["_id"].AsInt;
            Pantheon = (PantheonType)data["pantheonType"].AsInt;
            Icon = data["icon"].Value;
            Image = data["image"].Value;
            var jsonObj = data["levels"].AsArray;
            if (jsonObj != null) {
                foreach (var jsonLevel in jsonObj) {
                    AceLevel aceLevel = new AceLevel(jsonLevel);
                    // A repeated level id overwrites the earlier level. A missing array leaves
                    // Levels empty.
                    Levels[aceLevel.Id] = aceLevel;
                }
            }
        }

        public int Id { get; private set; }
        public PantheonType Pantheon { get; private set; }
        public string Icon { get; private set; }
        public string Image { get; private set; }
    }
}
