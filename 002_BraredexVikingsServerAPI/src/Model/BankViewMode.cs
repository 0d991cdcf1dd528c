/*
 * Two bank display modes, list or tile, with fixed values 0 and 1.
 */
using System.Collections.Generic;

namespace Braredex.Vikings.Server.API.Model
{
    public enum BankViewMode
    {
        List = 0,
        Tile = 1
    }
}
