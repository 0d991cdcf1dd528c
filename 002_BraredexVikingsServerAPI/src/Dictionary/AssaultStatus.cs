using System.Collections.Generic;
using System.Runtime.CompilerServices;
namespace Braredex.Vikings.Server.API.Dictionary
{
    /// <summary>
    /// Undefined at 0. Joining is 1 and Attack is 2, so an unset status is never taken as joining.
    /// </summary>
    public enum AssaultStatus: int
    {
        Undefined,
        Joining,
        Attack,
        // Names the client uses that the list lacked; added after the existing values.
        Announced,
        Closed,
        Golden,
        Over,
        // The rally screens' names of a rally that has set off.
        Running = Attack,
        Started = Attack
    }
}
