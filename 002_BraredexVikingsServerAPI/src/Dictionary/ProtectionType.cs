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
        Accessories = 5
    }
}
