namespace Braredex.Vikings.Server.API.Dictionary {
    public enum ProposalType {
        /// <summary>
        /// SegmentType lists the same names minus Regular, so each shared name is one lower there;
        /// do not cast between them.
        /// </summary>
        Undefined = 0,
        Regular = 1,
        Package = 2,
        Special = 3,
        Trigger = 4,
        EventOffer = 5
    }
}
