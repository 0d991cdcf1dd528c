/*
 * Supplies the display text for a ranking dialog. Each string property looks up its text in
 * Language.listId by a fixed key on every read, so nothing is stored for it. The three JSONArray
 * properties build their list on first read from a comma-separated key string through
 * Language.AddRange, cache it in a private field, and return that same array afterwards. No call
 * order is required, since each list builds itself on demand.
 */
using System.Collections.Generic;
using UnityEngine;
using SimpleJson;

public class XRanking_Dialog
{
    /// <summary>
    /// These hold the cached lists; null means that property has not been read yet on this
    /// instance.
    /// </summary>
    private JSONArray _Periods;
    private JSONArray _RatingType;
    private JSONArray _RatingType_Zero;

    public string Connected_Win_Name_RankingCategory
    {
        get
        {
            return Language.listId["id7549"];
        }
    }
    public string Connected_Win_Name_RankingPeriod
    {
        get
        {
            return Language.listId["id7692"];
        }
    }
    public string ForRequestNNoClansFound
    {
        get
        {
            return Language.listId["id7719"];
        }
    }
    public string InThisSectionYouCanViewYourPositionInGlobalRankingsForInfluenceOffenseDefenseAndPlunder
    {
        get
        {
            return Language.listId["id7545"];
        }
    }
    public string Kingdom
    {
        get
        {
            return Language.listId["id6385"];
        }
    }
    public string MainRanking
    {
        get
        {
            return Language.listId["id7546"];
        }
    }
    public string OtherRankings
    {
        get
        {
            return Language.listId["id7547"];
        }
    }
    /// <summary>
    /// Every caller gets the same array object, so a change one caller makes to it is seen by all
    /// later callers.
    /// </summary>
    public JSONArray Periods
    {
        get
        {
            if (this._Periods != null)
            {
                return this._Periods;
            }
            this._Periods = new JSONArray();
            // Four keys are passed here, while each rating list below gets six.
            Language.AddRange(this._Periods, "id7550,id7551,id7552,id7553");
            return this._Periods;
        }
    }
    public string PositionOfClanInRankingDependsOnNumberOfInfluencePoints
    {
        get
        {
            return Language.listId["id6386"];
        }
    }
    public JSONArray RatingType
    {
        get
        {
            if (this._RatingType != null)
            {
                return this._RatingType;
            }
            this._RatingType = new JSONArray();
            Language.AddRange(this._RatingType, "id7554,id7555,id7556,id7557,id7558,id7559");
            return this._RatingType;
        }
    }
    /// <summary>
    /// Built the same way as RatingType but from its own six keys, into a separate cached array, so
    /// the two lists never share an instance.
    /// </summary>
    public JSONArray RatingType_Zero
    {
        get
        {
            if (this._RatingType_Zero != null)
            {
                return this._RatingType_Zero;
            }
            this._RatingType_Zero = new JSONArray();
            Language.AddRange(this._RatingType_Zero, "id7693,id7694,id7695,id7696,id7697,id7698");
            return this._RatingType_Zero;
        }
    }
    public string Tab_Clans
    {
        get
        {
            return Language.listId["id6383"];
        }
    }
    public string Tab_Jarls
    {
        get
        {
            return Language.listId["id6382"];
        }
    }
    public string Tab_Mine
    {
        get
        {
            return Language.listId["id6384"];
        }
    }
    /// <summary>
    /// Like the other string properties, this re-reads Language.listId on each access instead of
    /// caching the result.
    /// </summary>
    public string Win_Name
    {
        get
        {
            return Language.listId["id6381"];
        }
    }
    public string YourPositionInRankingsForSelectedPeriod
    {
        get
        {
            return Language.listId["id7548"];
        }
    }
}
