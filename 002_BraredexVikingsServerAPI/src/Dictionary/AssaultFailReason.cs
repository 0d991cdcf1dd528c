using System.Collections.Generic;
using System.Runtime.CompilerServices;
namespace Braredex.Vikings.Server.API.Dictionary
{
    /// <summary>
    /// Positional from Undefined at 0. KingdomBattleFinished is last, at 11.
    /// </summary>
    public enum AssaultFailReason: int
    {
        Undefined,
        UserKicked,
        UserLate,
        NonAgressionPact,
        EmptyLocation,
        CityReplaced,
        LocationLevel,
        AllianceSame,
        AllianceLeave,
        AssaultCancel,
        AssaultLost,
        KingdomBattleFinished,
        // Names the client uses that the list lacked; added after the existing values.
        FriendlyFireIsRestrictedCannotAssaultFriends,
        TargetIsOwnPlayersBuilding,
        UnexpectedCompetitionComplete
    }
}
