using System;

namespace Braredex.Vikings.Server.API.Dictionary
{
    [Serializable]
    public enum ProtectionType
    {
        /// <summary>
        /// Equipment slots; the MaxArmors constant limits the armor slots of a city.
        /// </summary>
        Undefined = 0,
        Head = 1,
        Armor = 2,
        Boots = 3,
        Weapon = 4,
        Accessories = 5,
        // Names the client uses that the list lacked; added after the existing values.
        Amulet = 6,
        Body = 7,
        Boot = 8,
        Breastplate = 9,
        Chest = 10,
        Feet = 11,
        Glove = 12,
        Hands = 13,
        Helmet = 14,
        Jacket = 15,
        Ring = 16,
        Shield = 17
    }
}
