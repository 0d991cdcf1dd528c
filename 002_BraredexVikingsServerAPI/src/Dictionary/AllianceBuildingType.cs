using System.Collections.Generic;
using System.Runtime.CompilerServices;
namespace Braredex.Vikings.Server.API.Dictionary
{
    /// <summary>
    /// Positional from Undefined at 0. Cannon, at 9, is last; append new buildings after it.
    /// </summary>
    public enum AllianceBuildingType: int
    {
        Undefined,
        Center,
        Store,
        FoodConversion,
        WoodConversion,
        StoneConversion,
        MetalConversion,
        SilverConversion,
        College,
        Cannon,
        // Names the client uses that the list lacked; added after the existing values.
        CityCouncil,
        Embassy,
        GeneralResourceSellBuilding,
        MarketPlace,
        TribalTemple,
        None = Undefined,
        // The clan city's hall, whose grace radius bounds the cannon's targets, is its center.
        Hall = Center,
        AllianceCollege = College,
        ClanStorage = Store
    }
}
