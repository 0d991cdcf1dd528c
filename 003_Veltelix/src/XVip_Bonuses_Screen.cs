/*
 * Provides localized strings for a VIP bonus screen. Five single-text properties read
 * Language.listId on every access. BonusList builds one JSONArray from a long id list on its first
 * read and caches it on the instance.
 */
using UnityEngine;
using SimpleJson;

public class XVip_Bonuses_Screen
{
    /// <summary>
    /// This field stays null until BonusList is first read. After that, the same array object is
    /// returned on every read.
    /// </summary>
    SimpleJson.JSONArray _BonusList;

    public string Activated
    {
        get{
            return (string)(Language.listId["id2945"]);
        }
    }

    public SimpleJson.JSONArray BonusList
    {
        get{
            if(_BonusList != null) {
                return _BonusList;
            }
            _BonusList = new SimpleJson.JSONArray();
            // The list holds 134 ids drawn from several separate ranges, and the order is not
            // sorted overall; for example, id657 and id658 follow id3448. Language.AddRange
            // receives them in exactly the order written here.
            Language.AddRange(_BonusList, "id3421,id3422,id3423,id3424,id3425,id3426,id3427,id3428,id3429,id3430,id3431,id3432,id3433,id3434,id3435,id3436,id3437,id3438,id3439,id3440,id3441,id3442,id3443,id3444,id3445,id3446,id3447,id3448,id657,id658,id1710,id11369,id11370,id11407,id11408,id11409,id11410,id11411,id11412,id11413,id11414,id11415,id11416,id11417,id11418,id11419,id11420,id11421,id11422,id11423,id11424,id11425,id11426,id11427,id11432,id11467,id11468,id11469,id11470,id11471,id11472,id11473,id11474,id11475,id11482,id11483,id15445,id15460,id15461,id15462,id15463,id15464,id15465,id15466,id15467,id15468,id15469,id15470,id15471,id15472,id15473,id15474,id15475,id15476,id15477,id15478,id15479,id15480,id15481,id15482,id15483,id15484,id15485,id15486,id15487,id15488,id15489,id15490,id15491,id15492,id15493,id15494,id15495,id15496,id15497,id15498,id15499,id15500,id15501,id15502,id15503,id15504,id15505,id15506,id15507,id15508,id15509,id15510,id15511,id15512,id15513,id15514,id15515,id15516,id15517,id15518,id15519,id15520,id15521,id15522,id15523,id15524,id15525,id15526");
            return _BonusList;
        }
    }

    public string CurrentLevel
    {
        get{
            return (string)(Language.listId["id2947"]);
        }
    }

    public string Level
    {
        get{
            // This Level reads id2944, a different entry from the Level of
            // XVip_GettingNewLevel_Screen.
            return (string)(Language.listId["id2944"]);
        }
    }

    public string NotEnoughVipPoints
    {
        get{
            return (string)(Language.listId["id2946"]);
        }
    }

    public string Win_Name
    {
        get{
            // This Win_Name reads id2943, while XVip_Dialog's Win_Name reads id2931, so the two
            // screen titles are separate entries.
            return (string)(Language.listId["id2943"]);
        }
    }
}
