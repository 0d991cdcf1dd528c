/*
 * Names five kinds of event offer, numbered 1 to 5, with 0 as undefined.
 */
namespace Braredex.Vikings.Server.API.Dictionary {
    public enum ProposalEventOfferType {
        Undefined = 0,
        Revange = 1,
        ReactivateVip = 2,
        VipLevelUp = 3,
        HeroPower = 4,
        OutOfGold = 5
    }
}
