/*
 * Holds a material's id, name and icon, plus its levels parsed from the JSON "levels" array and
 * keyed by each level's id.
 */
using System.Collections.Generic;
using SimpleJson;

namespace DictionaryInfo
{
    public class Material
    {
        public Dictionary<int, MaterialLevel> Levels = new Dictionary<int, MaterialLevel>();

        public Material(JSONNode data)
        {
            MaterialId = data["_id"].AsInt;
            Name = data["name"].Value;
            Icon = data["icon"].Value;

            var levels = data["levels"].AsArray;
            // Without a levels array the material keeps an empty Levels dictionary.
            if (levels == null)
                return;

            foreach (JSONNode level in levels)
            {
                var mLevel = new MaterialLevel(level);
                // A repeated level id keeps the last one parsed.
                Levels[mLevel.Id] = mLevel;
            }
        }

        public int MaterialId { get; private set; }

        public string Icon { get; private set; }

        public string Name { get; private set; }
    }
}
