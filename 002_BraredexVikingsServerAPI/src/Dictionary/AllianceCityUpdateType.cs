using System.Collections.Generic;
using System.Runtime.CompilerServices;
namespace Braredex.Vikings.Server.API.Dictionary
{
    /// <summary>
    /// Undefined at 0 keeps an unset update kind from being read as Add.
    /// </summary>
    public enum AllianceCityUpdateType: int
    {
        Undefined,
        Add,
        Update,
        Delete,
        // Names the client uses that the list lacked; added after the existing values.
        Cancel,
        Complete,
        Reconstruct,
        Start,
        Upgrade
    }
}
