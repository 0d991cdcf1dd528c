/*
 * Serves the Jewellery_Dialog texts as read-only properties over the shared Language.listId table.
 * SimpleJson is imported only for the JSONArray type of the two list properties. Each single text
 * is looked up by its fixed key and cast to string on every get, and is never stored here.
 * StoneClassType and StoneName instead build a JSONArray on their first get by passing a
 * comma-separated run of keys to Language.AddRange. They keep that array in a private field and
 * return the same instance on every later get. Keys run without gaps from id20281 to id20333 in
 * declaration order, and each list takes sixteen consecutive keys.
 */
using SimpleJson;

/// <summary>
/// Texts of the Jewellery_Dialog group. The first commit names no key for them, so each has a key of its own
/// above the keys the other groups use; the language file holds them all.
/// </summary>
public class XJewellery_Dialog
{
    public XJewellery_Dialog()
    {
    }

    public string AllowsClearSlotFree
    {
        get
        {
            return (string)Language.listId["id20281"];
        }
    }

    public string BtnInsert
    {
        get
        {
            return (string)Language.listId["id20282"];
        }
    }

    public string BtnRemove
    {
        get
        {
            return (string)Language.listId["id20283"];
        }
    }

    public string CannotUpgradeStoneMaxLevel
    {
        get
        {
            return (string)Language.listId["id20284"];
        }
    }

    public string CombineStoneForUpgradeClass
    {
        get
        {
            return (string)Language.listId["id20285"];
        }
    }

    public string CrushGem
    {
        get
        {
            return (string)Language.listId["id20286"];
        }
    }

    public string Empty
    {
        get
        {
            return (string)Language.listId["id20287"];
        }
    }

    public string ForGetStoneYouMustHaveLevelBuilding
    {
        get
        {
            return (string)Language.listId["id20288"];
        }
    }

    public string NotAvailable
    {
        get
        {
            return (string)Language.listId["id20289"];
        }
    }

    public string NotEnoughStoneForUpgrade
    {
        get
        {
            return (string)Language.listId["id20290"];
        }
    }

    public string ProcessCombineGems
    {
        get
        {
            return (string)Language.listId["id20291"];
        }
    }

    public string RemoveGem
    {
        get
        {
            return (string)Language.listId["id20292"];
        }
    }

    public string RunningDifferentProcessCombiningStones
    {
        get
        {
            return (string)Language.listId["id20293"];
        }
    }

    public JSONArray StoneClassType
    {
        get
        {
            // A null field is the only sign that the list has not been built yet; the field is set
            // once below, so after the first get this branch always returns the cached array.
            if (this._StoneClassType != null)
            {
                return this._StoneClassType;
            }
            // The field is assigned before the array is filled, so if AddRange throws, the field
            // already holds the unfinished array and later gets return it without retrying.
            this._StoneClassType = new JSONArray();
            // Sixteen keys, id20294 through id20309, are passed as one comma-separated string with
            // no spaces. Because the array is built only once, a change to Language.listId after
            // this first get does not show in it, unlike the string properties, which look up
            // their text on every call.
            Language.AddRange(this._StoneClassType, "id20294,id20295,id20296,id20297,id20298,id20299,id20300,id20301,id20302,id20303,id20304,id20305,id20306,id20307,id20308,id20309");
            return this._StoneClassType;
        }
    }

    public string StoneInfoBonusStone
    {
        get
        {
            // id20310 and id20311 sit between the two lists' runs, which keeps the keys in this
            // class without gaps.
            return (string)Language.listId["id20310"];
        }
    }

    public string StoneInfoCaption
    {
        get
        {
            return (string)Language.listId["id20311"];
        }
    }

    public JSONArray StoneName
    {
        get
        {
            if (this._StoneName != null)
            {
                return this._StoneName;
            }
            this._StoneName = new JSONArray();
            // Same build-once pattern as StoneClassType, with its own sixteen keys, id20312 to
            // id20327.
            Language.AddRange(this._StoneName, "id20312,id20313,id20314,id20315,id20316,id20317,id20318,id20319,id20320,id20321,id20322,id20323,id20324,id20325,id20326,id20327");
            return this._StoneName;
        }
    }

    public string TabName_Cache
    {
        get
        {
            // Single texts resume at id20328 after the StoneName run and continue to id20333.
            return (string)Language.listId["id20328"];
        }
    }

    public string TabName_Combine
    {
        get
        {
            return (string)Language.listId["id20329"];
        }
    }

    public string YouCanGetStoneText1
    {
        get
        {
            return (string)Language.listId["id20330"];
        }
    }

    public string YouCanGetStoneText2
    {
        get
        {
            return (string)Language.listId["id20331"];
        }
    }

    public string YouCanGetStoneText3
    {
        get
        {
            return (string)Language.listId["id20332"];
        }
    }

    public string YouDontHaveAnyGems
    {
        get
        {
            // id20333 is the last key of this group; the KingdomsWar texts begin at id20338.
            return (string)Language.listId["id20333"];
        }
    }

    /// <summary>
    /// Cache for StoneClassType: null until its getter first runs, then shared by every caller, so
    /// a change a caller makes to the returned array is seen by later callers.
    /// </summary>
    private JSONArray _StoneClassType;

    /// <summary>
    /// Cache for StoneName, kept under the same rules as _StoneClassType.
    /// </summary>
    private JSONArray _StoneName;
}
