/*
 * Uses the same names as ProposalType's Package through EventOffer, but each is numbered one
 * lower, so casting between the two enums changes the meaning.
 */
using System;

namespace Braredex.Vikings.Server.API.Dictionary {
    [Serializable]
    public enum SegmentType {
        Undefined = 0,
        Package = 1,
        Special = 2,
        Trigger = 3,
        EventOffer = 4
    }
}
