using System.Collections.Generic;
using System.Runtime.CompilerServices;
namespace Braredex.Vikings.Server.API.Dictionary
{
    /// <summary>
    /// No Undefined member: Usual is 0 and is also default(ArmorCategory), so an unset category
    /// reads as Usual.
    /// </summary>
    public enum ArmorCategory: int
    {
        Usual,
        Monster
    }
}
