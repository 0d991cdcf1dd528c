using System;

namespace Braredex.Vikings.Server.API.Dictionary {
    [Serializable]
    public enum ItemAccessTypes {
        /// <summary>
        /// Controls where an item can be obtained: not sold, the shop, or the alliance.
        /// </summary>
        Undefined = 0,
        NotSell = 1,
        Shop = 2,
        Alliance = 3,
        // Names the client uses that the list lacked; added after the existing values.
        Collected = 4,
        Competitive = 5,
        Deprecated = 6,
        Favorite = 7,
        NotAround = 8,
        PerAccount = 9,
        RegularOnly = 10,
        Special = 11
    }
}
