/*
 * Provides the localized strings for the main VIP dialog. Every property is a plain getter that
 * reads one id from Language.listId on each access. The class keeps no fields or caches, so any
 * number of instances behave the same way.
 */
using UnityEngine;
using SimpleJson;

public class XVip_Dialog
{
    public string Active
    {
        get{
            // Active, Inactive and VipStatus read the consecutive ids 3418 to 3420. These are
            // separate from VipStatusIsActive and VipStatusIsInactive, which read id2933 and
            // id2932.
            return (string)(Language.listId["id3418"]);
        }
    }

    public string ActiveVipStatus
    {
        get{
            return (string)(Language.listId["id16241"]);
        }
    }

    public string BonusesOfNLevel
    {
        get{
            // BonusesOfNLevel returns the stored text unchanged, and no level number is inserted
            // into it here.
            return (string)(Language.listId["id2938"]);
        }
    }

    public string BuyVip
    {
        get{
            return (string)(Language.listId["id2948"]);
        }
    }

    public string CompleteAndClaimAll
    {
        get{
            return (string)(Language.listId["id15441"]);
        }
    }

    public string Connected_Win_Name_PurchaseVipPoints
    {
        get{
            return (string)(Language.listId["id6089"]);
        }
    }

    public string CurrentVipLevel
    {
        get{
            return (string)(Language.listId["id2937"]);
        }
    }

    public string Inactive
    {
        get{
            return (string)(Language.listId["id3419"]);
        }
    }

    public string MaximumNumber
    {
        get{
            // MaximumNumber, Points and ToNextLevel read the consecutive ids 11887 to 11889, in
            // the reverse of their order in this class.
            return (string)(Language.listId["id11889"]);
        }
    }

    public string Points
    {
        get{
            return (string)(Language.listId["id11888"]);
        }
    }

    public string Prolongate
    {
        get{
            return (string)(Language.listId["id8167"]);
        }
    }

    public string ReachedMaxLevelOfVip
    {
        get{
            return (string)(Language.listId["id2936"]);
        }
    }

    public string ToNextLevel
    {
        get{
            return (string)(Language.listId["id11887"]);
        }
    }

    public string UseAdvantagesOfVipStatusByActivatingItWithVipPointsEachNextLevelOfVipStatusGivesNewBonuses
    {
        get{
            return (string)(Language.listId["id2935"]);
        }
    }

    public string VipLevels
    {
        get{
            return (string)(Language.listId["id2934"]);
        }
    }

    public string VipStatus
    {
        get{
            return (string)(Language.listId["id3420"]);
        }
    }

    public string VipStatusIsActive
    {
        get{
            return (string)(Language.listId["id2933"]);
        }
    }

    public string VipStatusIsInactive
    {
        get{
            return (string)(Language.listId["id2932"]);
        }
    }

    public string Win_Name
    {
        get{
            return (string)(Language.listId["id2931"]);
        }
    }

    public string YouHaveMaximumVIPLevelAreYouSureWhatBuyItem
    {
        get{
            // This property and YouReachedMaximumVIPlevelYouCannotApplyItem read the adjacent ids
            // 11954 and 11955.
            return (string)(Language.listId["id11954"]);
        }
    }

    public string YouNeedVipPointsToGetNextLevel
    {
        get{
            return (string)(Language.listId["id2930"]);
        }
    }

    public string YouReachedMaximumVIPlevelYouCannotApplyItem
    {
        get{
            return (string)(Language.listId["id11955"]);
        }
    }
}
