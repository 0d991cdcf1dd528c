/*
 * Abstract base for building dictionary entries. The constructor reads the shared fields from JSON
 * and takes the placement type from a key that the subclass chooses. StoreIcons and Levels start
 * empty for subclasses to fill. Type and AllianceBuildingType are not read here, so they keep
 * their defaults unless a subclass sets them.
 */
using System.Collections.Generic;
using Braredex.Vikings.Server.API.Dictionary;
using SimpleJson;

namespace DictionaryInfo {
    public abstract class Building {
        public Dictionary<int, string> StoreIcons = new Dictionary<int, string>();
        public readonly Dictionary<int, BuildingLevel> Levels = new Dictionary<int, BuildingLevel>();

        protected Building(JSONNode data, string placementTypeKey) {
            Id = data["id"].AsInt;
            Name = data["name"].Value;
            // The key is a parameter so each subclass can map its own JSON field to PlacementType.
            PlacementType = (PlacementType)data[placementTypeKey].AsInt;
            CityType  = (CityType) data["cityType"].AsInt;
            MaxLevel = data["maxLevel"].AsInt;
            Category = (BuildingCategory)data["category"].AsInt;
            Movable  = data["movable"].AsBool;
            Removable = data["removable"].AsBool;
            Singleton = data["singleton"].AsBool;
            SortId = data["sortId"].AsInt;
        }
        public int Id { get; protected set; }
        public string Name { get; protected set; }
        public PlacementType PlacementType { get; protected set; }
        public CityType CityType { get; protected set; }
        public int MaxLevel { get; protected set; }
        public BuildingCategory Category { get; protected set; }
        public bool Movable { get; protected set; }
        public bool Removable { get; protected set; }
        public bool Singleton { get; protected set; }
        public int SortId { get; protected set; }
        public BuildingType Type { get; protected set; }
        public AllianceBuildingType AllianceBuildingType { get; protected set; }
        /// <summary>
        /// True whenever AllianceBuildingType differs from None. This depends on a subclass having
        /// assigned that type, as AllianceCityBuilding does.
        /// </summary>
        public bool IsAllianceBuilding { get {return AllianceBuildingType != AllianceBuildingType.None; } }
    }
}
