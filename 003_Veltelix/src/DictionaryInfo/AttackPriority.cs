/*
 * Attack priorities for one unit type. "_id" gives the attacking type, and each "advances" entry
 * pairs a target type ("k") with an integer value ("v"), stored by target type.
 */
using System.Collections.Generic;
using Braredex.Vikings.Server.API.Dictionary;
using SimpleJson;

namespace DictionaryInfo {
    public class AttackPriority {
        public UnitType Type { get; private set; }
        public Dictionary<UnitType, AttackPriorityData> List { get; private set; }

        public AttackPriority(JSONNode data) {
            Type = (UnitType)data["_id"].AsInt;
            // If the "advances" node is null, List is never created and stays null.
            if (data["advances"] != null) {
                List = new Dictionary<UnitType, AttackPriorityData>(EnumComparer.UnitType);

                foreach (var priority in data["advances"].AsArray) {
                    var value = new AttackPriorityData(priority["k"].AsInt, priority["v"].AsInt);
                    // Add throws if two entries name the same target type.
                    List.Add(value.Type, value);
                }
            }
        }
    }

    public class AttackPriorityData {
        public UnitType Type { get; private set; }
        public int Value { get; private set; }

        public AttackPriorityData(int type, int value) {
            Type = (UnitType)type;
            Value = value;
        }
    }
}
