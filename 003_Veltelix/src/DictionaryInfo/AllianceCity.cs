/*
 * Builds the alliance city description from a dictionary JSON blob. Minimum power and obtains come
 * from the first "initAllianceCities" entry. Levels come only from alliance buildings whose
 * buildingType is 1, keyed by level id. Header images come from clientSettings when present. The
 * constructor returns early at each missing section, so later members keep their defaults.
 */
using System.Collections.Generic;
using SimpleJson;
using UnityEngine;

namespace DictionaryInfo {
    public class AllianceCity {
        public int MinPower { get; private set; }
        public Obtains Obtains { get; private set; }
        public AllianceCityImages Images;
        public readonly Dictionary<int, AllianceCityLevel> Levels = new Dictionary<int, AllianceCityLevel>();

        public AllianceCity(JSONNode data) {
            // Only the first city entry is read; any further entries are ignored.
            var city = data["initAllianceCities"].AsArray[0];
            Obtains = Obtains.Parse(city, "obtainsContainer");
            MinPower = city["minPower"].AsInt;

            var allianceBuildings = data["alliance buildings"].AsArray;
            if (allianceBuildings == null)
                return;

            foreach (var allianceBuilding in allianceBuildings) {
                // Buildings of any other type are skipped, so Levels holds only type 1 levels, and
                // a repeated level id keeps the last one read.
                if (allianceBuilding["buildingType"].AsInt != 1)
                    continue;

                var levels = allianceBuilding["levels"].AsArray;
                foreach (var lvl in levels) {
                    var level = new AllianceCityLevel(lvl);
                    Levels[level.Id] = level;
                }
            }

            if (!data.ContainsKey("clientSettings"))
                return;

            var clientSettings = data["clientSettings"];
            if (!clientSettings.ContainsKey("ClanHeader"))
                return;

            Images = new AllianceCityImages(clientSettings["ClanHeader"]);
        }
    }

    public struct AllianceCityImages {
        public string MapIcon;
        public string RateIcon;
        public string Illustration;
        public AllianceCityImages(JSONNode data) {
            // Each image field is null when its key is absent. The last two use the node's
            // implicit conversion to string.
            MapIcon = data.ContainsKey("Icon 1") ? data["Icon 1"].Value : null;
            RateIcon = (data.ContainsKey("Icon 2") ? data["Icon 2"] : null);
            Illustration = (data.ContainsKey("Illustration 1") ? data["Illustration 1"] : null);
        }
    }
}
