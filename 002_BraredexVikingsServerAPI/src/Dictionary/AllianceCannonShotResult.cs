/*
 * Names a cannon shot's outcome: Undefined is 0, success 1, failure 2.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
namespace Braredex.Vikings.Server.API.Dictionary
{
    public enum AllianceCannonShotResult: int
    {
        Undefined,
        CannonShotSuccess,
        CannonShotFail
    }
}
