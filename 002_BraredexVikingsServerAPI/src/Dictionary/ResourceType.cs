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
        Silver = 5,
        // Names the client uses that the list lacked; added after the existing values.
        // The clan city's improve blocks price food and metal under these names.
        Beer = Metal,
        Gold = 7,
        Grain = Food,
        // The combination tab's name of the resource the workshop's stash calls Tax, the one jewels are priced in.
        Material = Tax,
        Money = 10,
        Population = 11,
        Rubies = 12,
        Slive = 13,
        Tax = 14,
        Valor = 15,
        FOOD = Food,
        Iron = Metal,
        Lumber = Wood,
        METAL = Metal,
        None = Undefined,
        NotDefined = Undefined,
        ResourceTypeNotDefined = Undefined,
        SILVER = Silver,
        STONE = Stone,
        Unknown = Undefined,
        WOOD = Wood
    }
}
