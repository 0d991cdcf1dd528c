/*
 * Names six proposal icons by number only, Icon1 to Icon6, with 0 as undefined.
 */
using System;

namespace Braredex.Vikings.Server.API.Dictionary {
    [Serializable]
    public enum ProposalIconId {
        Undefined = 0,
        Icon1 = 1,
        Icon2 = 2,
        Icon3 = 3,
        Icon4 = 4,
        Icon5 = 5,
        Icon6 = 6
    }
}
