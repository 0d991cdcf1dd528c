/*
 * Names the two kinds of jewelry, stone and rune, with 0 meaning undefined.
 */
using System;

namespace Braredex.Vikings.Server.API.Dictionary {
    [Serializable]
    public enum JewelryKind {
        Undefined = 0,
        Stone = 1,
        Rune = 2
    }
}
