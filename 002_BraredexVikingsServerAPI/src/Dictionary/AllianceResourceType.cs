using System.Collections.Generic;
using System.Runtime.CompilerServices;
namespace Braredex.Vikings.Server.API.Dictionary
{
    /// <summary>
    /// Undefined is 0, then wood at 1. This order differs from the food-first order used in the
    /// research enums, so resource positions cannot be shared between them.
    /// </summary>
    public enum AllianceResourceType: int
    {
        Undefined,
        WoodExt,
        StoneExt,
        MetalExt,
        FoodExt,
        SilverExt,
        // Names the client uses that the list lacked; added after the existing values.
        // The clan's five resources (the clan city's titles of ResourcesHelper) are the Ext ones under their plain names.
        AllianceGem = 6,
        Beer = 7,
        Food = FoodExt,
        Grain = 9,
        Iron = MetalExt,
        None = 11,
        Population = 12,
        Silver = SilverExt,
        Stone = StoneExt,
        Wood = WoodExt
    }
}
