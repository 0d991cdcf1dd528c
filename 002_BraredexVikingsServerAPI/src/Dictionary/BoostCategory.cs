using System.Collections.Generic;
using System.Runtime.CompilerServices;
namespace Braredex.Vikings.Server.API.Dictionary
{
    /// <summary>
    /// Undefined at 0. AllianceCity is last, at 5; append new categories after it.
    /// </summary>
    public enum BoostCategory: int
    {
        Undefined,
        Boost,
        Vip,
        Dignity,
        CitySkin,
        AllianceCity,
        // Names the client uses that the list lacked; added after the existing values.
        Item,
        Skined,
        Undiscovered
    }
}
