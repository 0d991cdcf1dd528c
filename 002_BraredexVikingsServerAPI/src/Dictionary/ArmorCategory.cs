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
        Monster,
        // Names the client uses that the list lacked; added after the existing values.
        CounselorArmor = 3,
        FromCraft,
        InvadersLair,
        Relic,
        Shaman,
        Special,
        SpecialOpened,
        Tournament,
        // The counselor equipment block's name of the counselors' armor.
        CouncilorArmor = CounselorArmor
    }
}
