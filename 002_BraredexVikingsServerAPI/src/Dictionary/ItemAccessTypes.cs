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
        Alliance = 3
    }
}
