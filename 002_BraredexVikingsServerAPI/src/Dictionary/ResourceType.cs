using System;

namespace Braredex.Vikings.Server.API.Dictionary {
    [Serializable]
    public enum ResourceType {
        /// <summary>
        /// The resource order here is wood, stone, metal, food, silver, unlike the boost and item
        /// codes; always map by name.
        /// </summary>
        Undefined = 0,
        Wood = 1,
        Stone = 2,
        Metal = 3,
        Food = 4,
        Silver = 5
    }
}
