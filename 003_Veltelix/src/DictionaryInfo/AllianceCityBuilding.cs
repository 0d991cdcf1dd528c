/*
 * Alliance building dictionary entry built on Building, with its placement read from
 * "placementType". The constructor sets the alliance building type and fills the store icons per
 * fraction. It adds each level as a BuildingLevel keyed by id, then reads the convert and result
 * resources, which fall back to 0 when their keys are absent.
 */
using Braredex.Vikings.Server.API.Dictionary;
using SimpleJson;

namespace DictionaryInfo {
    public class AllianceCityBuilding : Building {
        public Braredex.Vikings.Server.API.Dictionary.ResourceType ConvertResource { get; private set; }
        public Braredex.Vikings.Server.API.Dictionary.AllianceResourceType ResultResource { get; private set; }
        public  AllianceCityBuilding(JSONNode data) : base(data, "placementType") {
            AllianceBuildingType = (AllianceBuildingType)data["buildingType"].AsInt;
            var jsonArray = data["fractionStoreIcons"].AsArray;
            foreach (var jsonFraction in jsonArray) {
                // The fraction key comes from Dictionary.GetFraction applied to each icon entry; a
                // repeated fraction overwrites the earlier icon.
                StoreIcons[Dictionary.GetFraction(jsonFraction)] = jsonFraction["icon"].Value;
            }
            var levels = data["levels"].AsArray;
            for (int i = 0, length = levels.Count; i < length; i++) {
                var level = levels[i];
                var buildingLevel = new BuildingLevel(level, true);
                // Add throws on a repeated level id, unlike the indexer used for the store icons.
                Levels.Add(buildingLevel.Id, buildingLevel);
            }
            ConvertResource =  (Braredex.Vikings.Server.API.Dictionary.ResourceType)(data.ContainsKey("convertResource") ? data["convertResource"].AsInt : 0);
            ResultResource = (Braredex.Vikings.Server.API.Dictionary.AllianceResourceType)(data.ContainsKey("resultResource") ? data["resultResource"].AsInt : 0);
        }
    }
}
