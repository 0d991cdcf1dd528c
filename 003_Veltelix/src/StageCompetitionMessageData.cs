/*
 * Reads a staged kingdom competition message: competition type, current stage, stage count, image,
 * and points for both kingdoms. IsOwnVictoryInStage compares the two point sets for a stage and
 * settles near-ties with a flag from the server.
 */
using Data;
using Braredex.Vikings.Server.API.Dictionary;
using SimpleJson;
using System;

public class StageCompetitionMessageData : BaseData
{
    public StageCompetitionMessageData(JSONNode data)
        : base(data)
    {

    }

    public CompetitionsType CompetitonType
    {
        get { return (CompetitionsType)GetCachedInt("ct"); }
    }

    public int CurrentStageId
    {
        get { return GetCachedInt("sid"); }
    }

    public int TotalStageCount
    {
        get { return GetCachedInt("ts"); }
    }

    public string ImageURL
    {
        get { return GetCachedString("img"); }
    }

    public CompetitionKingdomsStagePointsData PointsOwn
    {
        get { return GetCached<CompetitionKingdomsStagePointsData>("own"); }
    }

    public CompetitionKingdomsStagePointsData PointsForeign
    {
        get { return GetCached<CompetitionKingdomsStagePointsData>("frn"); }
    }

    /// <summary>
    /// Used only to break ties in IsOwnVictoryInStage.
    /// </summary>
    public bool OwnKindomIsSecondInCompetition
    {
        get { return GetCachedBool("is"); }
    }

    public bool IsOwnVictoryInStage(int stageId)
    {
        var ownPoints = PointsOwn.GetPoints(stageId);
        var foreignPoints = PointsForeign.GetPoints(stageId);
        // Points closer than 0.1 count as a tie: own 10.05 against foreign 10.0 is a tie, so the
        // flag from "is" decides.
        if (Math.Abs(ownPoints - foreignPoints) < 0.1)
        {
            return OwnKindomIsSecondInCompetition;
        }
        // Otherwise a strict comparison: own 12 against foreign 10 gives true.
        return ownPoints > foreignPoints;
    }
}
