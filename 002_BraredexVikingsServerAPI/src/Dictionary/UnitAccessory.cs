/*
 * Defines one value, User (1), besides Undefined (0).
 */
using System;

namespace Braredex.Vikings.Server.API.Dictionary
{
    [Serializable]
    public enum UnitAccessory
    {
        Undefined = 0,
        User = 1
    }
}
