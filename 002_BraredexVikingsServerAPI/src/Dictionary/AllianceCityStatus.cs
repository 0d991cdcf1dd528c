using System.Collections.Generic;
using System.Runtime.CompilerServices;
namespace Braredex.Vikings.Server.API.Dictionary
{
    /// <summary>
    /// Undefined at 0 separates an unset status from Building at 1 and Constructed at 2.
    /// </summary>
    public enum AllianceCityStatus: int
    {
        Undefined,
        Building,
        Constructed,
        // Names the client uses that the list lacked; added after the existing values.
        Blocked,
        Construction,
        Destroyed,
        Enabled,
        FullStrenth,
        InConstruction,
        NotBuild,
        Work,
        // The built city the clan city view opens.
        Approved = Constructed,
        // The built city whose cannon may fire.
        Valid = Constructed
    }
}
