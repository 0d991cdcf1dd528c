/*
 * Extends Level with an ace's timing values, its pantheon bonus values and two effect lists. The
 * constructor reads the durations and bonuses as doubles. FillEffectList then turns the
 * "passiveEffects" and "activeEffects" arrays into EffectBonus objects and appends them to the
 * matching list.
 */
using System.Collections.Generic;
using SimpleJson;

namespace DictionaryInfo {
    public class AceLevel : Level {
        public readonly List<EffectBonus> PassiveEffects = new List<EffectBonus>();
        public readonly List<EffectBonus> ActiveEffects = new List<EffectBonus>();
        
        public AceLevel(JSONNode data) : base(data) {
            ActiveDuration = data["activeDuration"].AsDouble;
            CooldownDuration = data["cooldown"].AsDouble;
            PantheonBonus = data["pantheonBonus"].AsDouble;
            PantheonDisplayBonus = data["pantheonDisplayBonus"].AsDouble;
            FillEffectList(data, "passiveEffects", PassiveEffects);
            FillEffectList(data, "activeEffects", ActiveEffects);
        }

        public double ActiveDuration{ get; private set; }
        public double CooldownDuration { get; private set; }
        public double PantheonBonus { get; private set; }
        public double PantheonDisplayBonus { get; private set; }

        private void FillEffectList(JSONNode data, string name, List<EffectBonus> list) {
            var jsonObj = data[name].AsArray;
            // A missing array returns without adding anything. Both lists are created with the
            // object, so they are never null.
            if (jsonObj == null) {
                return;
            }

            foreach (var jsonItem in jsonObj) {
                list.Add(new EffectBonus(jsonItem));
            } 
        }
    }
}
