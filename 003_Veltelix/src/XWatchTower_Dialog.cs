/*
 * Provides the localized texts for a watch tower dialog: tab labels, search and location labels,
 * and an upgrade-bonus view. Most properties read one id from Language.listId on each access.
 * UpgradeBonus_BonusList and UpgradeBonus_LevelList build JSONArrays on their first read and keep
 * them. The two arrays are built independently, so reading one does not build the other.
 */
using UnityEngine;
using SimpleJson;

public class XWatchTower_Dialog
{
    /// <summary>
    /// Each field is null until its matching property is first read. After that, the same array
    /// object is handed out.
    /// </summary>
    SimpleJson.JSONArray _UpgradeBonus_BonusList;
    SimpleJson.JSONArray _UpgradeBonus_LevelList;
    public string AllLevel
    {
        get{
            // AllLevel, TroopsYeldingResources and MarchTroops read the consecutive ids 8102 to
            // 8104. This is apart from the 1050 to 1062 run used by most of the location labels.
            return (string)(Language.listId["id8102"]);
        }
    }

    public string BuildingLevel
    {
        get{
            return (string)(Language.listId["id1053"]);
        }
    }

    public string BuildingType
    {
        // Tab_Info and Tab_Navigator (1050 and 1051), BuildingType and BuildingLevel (1052 and
        // 1053), and the labels from CapturedByPlayer up to SelectLocationLevel (1055 to 1062)
        // form one block of ids. They are declared alphabetically rather than in id order.
        get{
            return (string)(Language.listId["id1052"]);
        }
    }

    public string CapturedByPlayer
    {
        get{
            return (string)(Language.listId["id1055"]);
        }
    }

    public string City
    {
        get{
            return (string)(Language.listId["id2788"]);
        }
    }

    public string Coordinates
    {
        get{
            return (string)(Language.listId["id12023"]);
        }
    }

    public string Distance
    {
        get{
            return (string)(Language.listId["id1059"]);
        }
    }

    public string Found
    {
        get{
            return (string)(Language.listId["id1058"]);
        }
    }

    public string From4To6Levels
    {
        // From4To6Levels reads id2789, right after City's id2788. Level reads id2802 from the same
        // range.
        get{
            return (string)(Language.listId["id2789"]);
        }
    }

    public string InvadersDisappear
    {
        get{
            return (string)(Language.listId["id15603"]);
        }
    }

    public string League
    {
        get{
            return (string)(Language.listId["id1960"]);
        }
    }

    public string LeftTime
    {
        get{
            return (string)(Language.listId["id11886"]);
        }
    }

    public string Level
    {
        get{
            return (string)(Language.listId["id2802"]);
        }
    }

    public string LocationNotCaptured
    {
        get{
            return (string)(Language.listId["id1056"]);
        }
    }

    public string LocationsOfSelectedTypeOrLvLNotFound
    {
        get{
            // The text for no results of the chosen type or level is id17867, a separate entry
            // from NoLocationsFoundInCurrentRadius_Text's id13614.
            return (string)(Language.listId["id17867"]);
        }
    }

    public string MarchTroops
    {
        get{
            return (string)(Language.listId["id8104"]);
        }
    }

    public string MoreBtn
    {
        get{
            return (string)(Language.listId["id7562"]);
        }
    }

    public string MoreBtn_Text
    {
        get{
            return (string)(Language.listId["id7563"]);
        }
    }

    public string NoLocationsFoundInCurrentRadius_Text
    {
        get{
            return (string)(Language.listId["id13614"]);
        }
    }

    public string RadiusSearch
    {
        get{
            return (string)(Language.listId["id1057"]);
        }
    }

    public string SelectCityLevel
    {
        get{
            return (string)(Language.listId["id1061"]);
        }
    }

    public string SelectLocationLevel
    {
        get{
            return (string)(Language.listId["id1062"]);
        }
    }

    public string SelectTypeOfLocation
    {
        get{
            return (string)(Language.listId["id1060"]);
        }
    }

    public string Tab_Info
    {
        get{
            return (string)(Language.listId["id1050"]);
        }
    }

    public string Tab_Navigator
    {
        get{
            return (string)(Language.listId["id1051"]);
        }
    }

    public string TroopsYeldingResources
    {
        get{
            return (string)(Language.listId["id8103"]);
        }
    }

    public string UpgradeBonus_Bonus
    {
        get{
            return (string)(Language.listId["id7566"]);
        }
    }

    public SimpleJson.JSONArray UpgradeBonus_BonusList
    {
        get{
            if(_UpgradeBonus_BonusList != null) {
                return _UpgradeBonus_BonusList;
            }
            _UpgradeBonus_BonusList = new SimpleJson.JSONArray();
            // This list holds 22 ids in three runs of 12, 5 and 5. UpgradeBonus_LevelList has the
            // same 12/5/5 shape, and each of its runs sits just below the matching run here:
            // 7567–7578 against 7579–7590, 11978–11982 against 11983–11987, and 14173–14177
            // against 14178–14182.
            Language.AddRange(_UpgradeBonus_BonusList, "id7579,id7580,id7581,id7582,id7583,id7584,id7585,id7586,id7587,id7588,id7589,id7590,id11983,id11984,id11985,id11986,id11987,id14178,id14179,id14180,id14181,id14182");
            return _UpgradeBonus_BonusList;
        }
    }

    public string UpgradeBonus_Level
    {
        get{
            return (string)(Language.listId["id7565"]);
        }
    }

    public SimpleJson.JSONArray UpgradeBonus_LevelList
    {
        get{
            if(_UpgradeBonus_LevelList != null) {
                return _UpgradeBonus_LevelList;
            }
            _UpgradeBonus_LevelList = new SimpleJson.JSONArray();
            // This array is built separately from UpgradeBonus_BonusList, and a later read of one
            // never refreshes the other.
            Language.AddRange(_UpgradeBonus_LevelList, "id7567,id7568,id7569,id7570,id7571,id7572,id7573,id7574,id7575,id7576,id7577,id7578,id11978,id11979,id11980,id11981,id11982,id14173,id14174,id14175,id14176,id14177");
            return _UpgradeBonus_LevelList;
        }
    }

    public string UpgradeBonus_WinName
    {
        get{
            // UpgradeBonus_WinName, UpgradeBonus_Bonus and UpgradeBonus_Level read ids 7564 to
            // 7566. These come just before id7567, the first id in the level list.
            return (string)(Language.listId["id7564"]);
        }
    }
}
