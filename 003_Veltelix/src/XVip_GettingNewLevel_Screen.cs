/*
 * Holds the six localized strings for the new-VIP-level screen. Each getter reads Language.listId
 * by id on every access, with no caching.
 */
using UnityEngine;
using SimpleJson;

public class XVip_GettingNewLevel_Screen
{
    public string Level
    {
        get{
            // This Level reads id2941, not the id2944 used by XVip_Bonuses_Screen.Level, so the
            // two texts can differ.
            return (string)(Language.listId["id2941"]);
        }
    }

    public string NewLevel
    {
        get{
            return (string)(Language.listId["id12881"]);
        }
    }

    public string NewVipLevel
    {
        get{
            return (string)(Language.listId["id2939"]);
        }
    }

    public string ReceiptLevel
    {
        get{
            return (string)(Language.listId["id12481"]);
        }
    }

    public string YouGetVipStatusOfNLevelAndCanUseCorrespondingBonusesDuring24hours
    {
        get{
            return (string)(Language.listId["id2942"]);
        }
    }

    public string YouReached
    {
        get{
            return (string)(Language.listId["id2940"]);
        }
    }
}
