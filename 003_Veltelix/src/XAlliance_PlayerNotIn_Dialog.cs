/*
 * Supplies the captions of the clan dialog for a player who is not in a clan. These cover the
 * create, search and requests tabs with their inbox and outbox sub-tabs, the clan creation fields
 * and emblem editor, and the column labels of clan lists. Each property looks up a fixed key in
 * Language.listId when read, so captions follow whatever that table holds at that moment and the
 * class itself keeps no state.
 */
using System;
using UnityEngine;

public class XAlliance_PlayerNotIn_Dialog
{
    public XAlliance_PlayerNotIn_Dialog()
    {
    }
    /*
     * Static Text
     * */

    public string ChooseClanLanguage
    {
        get { return Language.listId["id2024"]; }
    }

    /// <summary>
    /// The length limit in the name is only part of the caption; nothing here checks input length.
    /// </summary>
    public string ClanDescriptionMax50
    {
        get { return Language.listId["id2025"]; }
    }

    public string ClanIsFull
    {
        get { return Language.listId["id2055"]; }
    }

    public string ClanNameMax20
    {
        get { return Language.listId["id2026"]; }
    }

    /// <summary>
    /// Closed, Opened and Private read separate keys, so the three clan types can be translated
    /// independently.
    /// </summary>
    public string Closed
    {
        get { return Language.listId["id2053"]; }
    }

    public string CreatingClanEmblem
    {
        get { return Language.listId["id2027"]; }
    }

    public string DataClanAreUpdatedEveryHourFoundClan
    {
        get { return Language.listId["id2028"]; }
    }

    public string EditClanEmblem
    {
        get { return Language.listId["id2029"]; }
    }

    public string EditEmblem
    {
        get { return Language.listId["id2030"]; }
    }

    public string GeneratesRandomEmblem
    {
        get { return Language.listId["id2031"]; }
    }

    public string Leader
    {
        get { return Language.listId["id2032"]; }
    }

    public string Opened
    {
        get { return Language.listId["id2052"]; }
    }

    public string ParameterClanLanguageAllowsYouFindOutMainLanguageOfClan
    {
        get { return Language.listId["id2033"]; }
    }

    public string Participants
    {
        get { return Language.listId["id2035"]; }
    }

    public string Power
    {
        get { return Language.listId["id2036"]; }
    }

    public string Private
    {
        get { return Language.listId["id2054"]; }
    }

    public string ReceivedWhen
    {
        get { return Language.listId["id2063"]; }
    }

    public string SentWhen
    {
        get { return Language.listId["id2061"]; }
    }

    public string SentWho
    {
        get { return Language.listId["id2062"]; }
    }

    public string SubTab_Inbox
    {
        get { return Language.listId["id2057"]; }
    }

    public string SubTab_Outbox
    {
        get { return Language.listId["id2056"]; }
    }

    public string Tab_CreateClan
    {
        get { return Language.listId["id2039"]; }
    }

    public string Tab_Requests
    {
        get { return Language.listId["id2041"]; }
    }

    public string Tab_SearchClans
    {
        get { return Language.listId["id2042"]; }
    }

    /// <summary>
    /// As with the name and description captions, the symbol range is text only; this getter does
    /// no validation.
    /// </summary>
    public string Tag3To5Symbols
    {
        get { return Language.listId["id2043"]; }
    }

    /// <summary>
    /// Tongue and ChooseClanLanguage are separate properties with their own keys, so changing one
    /// caption leaves the other unchanged.
    /// </summary>
    public string Tongue
    {
        get { return Language.listId["id2044"]; }
    }

    public string Type
    {
        get { return Language.listId["id2051"]; }
    }

    public string Win_Name
    {
        get { return Language.listId["id2047"]; }
    }

    public string WithdrawRequest
    {
        get { return Language.listId["id2064"]; }
    }

    public string YouCanCreateYourOwnClan
    {
        get { return Language.listId["id2048"]; }
    }

}
