/*
 * Turns one unit record from JSON into a Unit. Enum codes are cast from integers, and combat and
 * upkeep stats are read as floats next to their integer client-side counterparts. Each
 * fractionSkins entry becomes a Fraction holding icon, large icon and skin strings, keyed by the
 * value Dictionary.GetFraction returns for it. Two Obtains values are parsed from the same node
 * under the obtainsContainer and lazaretCosts keys. The display name is not read from JSON:
 * DataHelper.GetUnitName produces it on first read and the result is cached.
 */
using Braredex.Vikings.Server.API.Dictionary;
using SimpleJson;
using System.Collections.Generic;

namespace DictionaryInfo
{
    public class Unit
    {
        public class Fraction
        {
            public string Icon;
            public string LargeIcon;
            public string Skin;
        }

        /// <summary>
        /// Filled only by the constructor from fractionSkins; readonly stops the map from being
        /// reassigned but not entries from being added.
        /// </summary>
        public readonly Dictionary<int, Fraction> Fractions = new Dictionary<int, Fraction>();

        public Unit(JSONNode data)
        {
            Id = (UnitId)data["unitId"].AsInt;
            Class = (UnitClass)data["unitClass"].AsInt;
            Type = (UnitType)data["unitType"].AsInt;
            Accessory = (UnitAccessory)data["accessory"].AsInt;
            Tier = (UnitTier)data["tier"].AsInt;
            SortId = data["sortId"].AsInt;
            CityType = (CityType)data["cityType"].AsInt;
            UpkeepResourceType = (ResourceType)data["upkeepResourceType"].AsInt;
            Upkeep = data["upkeep"].AsFloat;
            Attack = data["attack"].AsFloat;
            Health = data["health"].AsFloat;
            Defence = data["defence"].AsFloat;
            Capacity = data["capacity"].AsFloat;
            Speed = data["speed"].AsFloat;
            AttackClient = data["attackClient"].AsInt;
            HealthClient = data["healthClient"].AsInt;
            // The JSON key is spelled defenseClient while the property is DefenceClient; the key
            // has to match the data, not the property name.
            DefenceClient = data["defenseClient"].AsInt;
            SpeedClient = data["speedClient"].AsFloat;
            var skinsNode = data["fractionSkins"].AsArray;
            foreach (JSONNode node in skinsNode)
            {
                // A second entry that maps to the same fraction replaces the first instead of
                // throwing.
                Fractions[Dictionary.GetFraction(node)] = new Fraction
                {
                    Icon = node["icon"].Value,
                    LargeIcon = node["largeIcon"].Value,
                    Skin = node["skin"].Value
                };
            }

            Enabled = data["enabled"].AsBool;
            Xp = data["xp"].AsInt;
            Power = data["power"].AsInt;
            Obtains = DictionaryInfo.Obtains.Parse(data, "obtainsContainer");
            LazaretCosts = DictionaryInfo.Obtains.Parse(data, "lazaretCosts");
        }

        private string _name;
        public UnitId Id { get; private set; }
        public string Name
        {
            // Resolved lazily because it depends on this unit's fields. A null or empty result is
            // not kept, so GetUnitName is called again on every read until it returns text.
            get
            {
                if (string.IsNullOrEmpty(_name))
                {
                    _name = DataHelper.GetUnitName(this, 0);
                }
                return _name;
            }
        }
        public UnitClass Class { get; private set; }
        public UnitType Type { get; private set; }
        public UnitAccessory Accessory { get; private set; }
        public UnitTier Tier { get; private set; }
        public int SortId { get; private set; }
        public CityType CityType { get; private set; }
        public ResourceType UpkeepResourceType { get; private set; }
        public float Upkeep { get; private set; }
        public float Attack { get; private set; }
        public int AttackClient { get; private set; }
        public float Health { get; private set; }
        public int HealthClient { get; private set; }
        public float Defence { get; private set; }
        public int DefenceClient { get; private set; }
        public float Capacity { get; private set; }
        public float Speed { get; private set; }
        public float SpeedClient { get; private set; }
        public bool Enabled { get; private set; }
        public int Xp { get; private set; }
        public int Power { get; private set; }
        public Obtains Obtains { get; private set; }
        public Obtains LazaretCosts { get; private set; }
    }
}
