/*
 * Wraps a JSON node describing two kingdoms paired in a competition, giving their ids, point
 * totals, per-stage points and a list of rule points. The id and point getters fall back to the
 * other kingdom's key when their own key is absent, so a record holding only one side reports that
 * kingdom on both sides. Rule points are read once, sorted and kept in a field.
 */
using System;
using System.Collections.Generic;
using Data;

public class CompetitionKingdomsPair : BaseData, ICompetitionKingdomsPair {
    #region Constructors (1) 

    public CompetitionKingdomsPair (SimpleJson.JSONNode data) : base(data) { }

    #endregion Constructors 

    #region Properties (7) 

    public List<RulePointData> RulePoints {
        get {
            // Sorting happens only on first access, and later reads return the same sorted list
            // object.
            if (_rulePointDatas == null) {
                _rulePointDatas = GetCached<ArrayData<RulePointData>>("sts").List;
                _rulePointDatas.Sort((x, y) => x.SortId.CompareTo(y.SortId));
            }
            return _rulePointDatas;
        }
    }

    public int KingdomId1 {
        get {
            return _data.ContainsKey("kid1")
                ? GetCachedInt("kid1")
                : GetCachedInt("kid2");
        }
    }

    public double KingdomPoints1 {
        get {
            return _data.ContainsKey("k1p")
                ? GetCachedDouble("k1p")
                : GetCachedDouble("k2p");
        }
    }

    public CompetitionKingdomsStagePointsData Kingdom1StagePoints {
        get { return GetCached<CompetitionKingdomsStagePointsData>("stg1"); }
    }

    public int KingdomId2 {
        get {
            return _data.ContainsKey("kid2")
                ? GetCachedInt("kid2")
                : GetCachedInt("kid1");
        }
    }

    public double KingdomPoints2 {
        get {
            return _data.ContainsKey("k2p")
                ? GetCachedDouble("k2p")
                : GetCachedDouble("k1p");
        }
    }

    public CompetitionKingdomsStagePointsData Kingdom2StagePoints {
        get { return GetCached<CompetitionKingdomsStagePointsData>("stg2"); }
    }

    #endregion Properties 

    private List<RulePointData> _rulePointDatas;

    /// <summary>
    /// Compares against KingdomId1, which is read from "kid2" when "kid1" is absent.
    /// </summary>
    public bool IsFirstKingdom (int kingdomId) { return KingdomId1 == kingdomId; }

}
