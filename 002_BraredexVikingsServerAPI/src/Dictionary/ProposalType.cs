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
        EventOffer = 5,
        // Names the client uses that the list lacked; added after the existing values.
        RegularOffer = 6,
        StaticOffer = 7,
        TimeLimitedOffer = 8,
        TriggerOffer = 9
    }
}
