/*
 * Classes alliance research as Economy (1) or Forces (2), with Undefined as 0.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
namespace Braredex.Vikings.Server.API.Dictionary
{
    public enum AllianceResearchClass: int
    {
        Undefined,
        Economy,
        Forces
    }
}
