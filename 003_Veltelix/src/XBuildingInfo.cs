/// <summary>
/// Provides building screen text for construction, improvement and removal costs, prompts and
/// progress, as independent string properties that can be read in any order. Each read indexes
/// Language.listId by a fixed key and casts the value to string. Nothing is cached, so the result
/// reflects the table at the moment of the read. A null entry comes back as null, and a non-string
/// entry makes the cast throw InvalidCastException.
/// </summary>
public class XBuildingInfo
{
    /// <summary>
    /// BuildForGold and BuildForResources, like ImproveForGold and ImproveForResources, are paired
    /// texts with unrelated keys (id1082 and id948, id1083 and id949), so neither key in a pair can
    /// be derived from the other.
    /// </summary>
    public string BuildForGold
    {
        get { return (string) Language.listId["id1082"]; }
    }

    public string BuildForResources
    {
        get { return (string) Language.listId["id948"]; }
    }

    public string Building
    {
        get { return (string) Language.listId["id861"]; }
    }

    /// <summary>
    /// BuildingLevel (id859) and LevelOfBuilding (id862) are distinct entries with similar names,
    /// so picking one by name alone can show different text.
    /// </summary>
    public string BuildingLevel
    {
        get { return (string) Language.listId["id859"]; }
    }

    public string BuildingNIsntConstructedYet
    {
        get { return (string) Language.listId["id3155"]; }
    }

    public string BuildingRemoval
    {
        get { return (string) Language.listId["id1194"]; }
    }

    public string BuildingsAvailableForConstruction
    {
        get { return (string) Language.listId["id11890"]; }
    }

    public string BuildingsConstructionInProgress
    {
        get { return (string) Language.listId["id1068"]; }
    }

    public string BuildingsImprovementInProgress
    {
        get { return (string) Language.listId["id1069"]; }
    }

    public string BuildingsRemovalInProgress
    {
        get { return (string) Language.listId["id1070"]; }
    }

    public string CantDestroyLastLazaret
    {
        get { return (string) Language.listId["id14266"]; }
    }

    public string CostOfConstraction
    {
        get { return (string) Language.listId["id947"]; }
    }

    public string CostOfImprove
    {
        get { return (string) Language.listId["id950"]; }
    }

    public string Destroy
    {
        get { return (string) Language.listId["id1195"]; }
    }

    public string Disassemble
    {
        get { return (string) Language.listId["id1196"]; }
    }

    public string DisassembleBuildingForFreeTwiceFasterThanItWasBuilt
    {
        get { return (string) Language.listId["id1199"]; }
    }

    public string ImproveForGold
    {
        get { return (string) Language.listId["id1083"]; }
    }

    public string ImproveForResources
    {
        get { return (string) Language.listId["id949"]; }
    }

    public string LevelNeedForUp
    {
        get { return (string) Language.listId["id11666"]; }
    }

    public string LevelOfBuilding
    {
        get { return (string) Language.listId["id862"]; }
    }

    public string NotEnoughTotems
    {
        get { return (string) Language.listId["id14482"]; }
    }

    public string ParticipateInCompetitionGetReward
    {
        get { return (string) Language.listId["id14483"]; }
    }

    /// <summary>
    /// The _Task1 and _Task2 texts read id14521 and id14522, far from their heading's key id14483.
    /// </summary>
    public string ParticipateInCompetitionGetReward_Task1
    {
        get { return (string) Language.listId["id14521"]; }
    }

    public string ParticipateInCompetitionGetReward_Task2
    {
        get { return (string) Language.listId["id14522"]; }
    }

    public string PlayerHas
    {
        get { return (string) Language.listId["id1197"]; }
    }

    public string ProgressOfPerformance
    {
        get { return (string) Language.listId["id2342"]; }
    }

    public string ReachedMaxLevelOfBuilding
    {
        get { return (string) Language.listId["id2862"]; }
    }

    public string RequirementImprove
    {
        get { return (string) Language.listId["id855"]; }
    }

    public string ResearchLevel
    {
        get { return (string) Language.listId["id946"]; }
    }

    public string RewardBuild
    {
        get { return (string) Language.listId["id857"]; }
    }

    public string RewardImprove
    {
        get { return (string) Language.listId["id858"]; }
    }

    public string UseTorchToDestroyBuildingImmediately
    {
        get { return (string) Language.listId["id1198"]; }
    }

    public string YouCanGetIItnFollowingWays
    {
        get { return (string) Language.listId["id14198"]; }
    }

    public string YouCanGetThemFollowingWays
    {
        get { return (string) Language.listId["id14192"]; }
    }

    /// <summary>
    /// The four _Task texts read id14191, id14193, id14194 and id14195, while their heading
    /// YouCanGetThemFollowingWays sits between them at id14192. Task1's key comes before the
    /// heading's key.
    /// </summary>
    public string YouCanGetThemFollowingWays_Task1
    {
        get { return (string) Language.listId["id14191"]; }
    }

    public string YouCanGetThemFollowingWays_Task2
    {
        get { return (string) Language.listId["id14193"]; }
    }

    public string YouCanGetThemFollowingWays_Task3
    {
        get { return (string) Language.listId["id14194"]; }
    }

    public string YouCanGetThemFollowingWays_Task4
    {
        get { return (string) Language.listId["id14195"]; }
    }

    public string YouCanRemoveBuilding
    {
        get { return (string) Language.listId["id860"]; }
    }

    public string YouCantRemoveLastBarrack
    {
        get { return (string) Language.listId["id962"]; }
    }

    public string YouDoNotHaveEnoughBronze
    {
        get { return (string) Language.listId["id14197"]; }
    }

    public string YouDoNotHaveEnoughManuscripts
    {
        get { return (string) Language.listId["id14190"]; }
    }

    public string YouHave
    {
        get { return (string) Language.listId["id6804"]; }
    }

    /// <summary>
    /// The two cancel confirmations use the consecutive keys id1071 and id1072, directly after the
    /// in-progress texts at id1068 to id1070.
    /// </summary>
    public string YouSureToCancelBuildingsImprovement
    {
        get { return (string) Language.listId["id1071"]; }
    }

    public string YouSureToCancelBuildingsRemoval
    {
        get { return (string) Language.listId["id1072"]; }
    }
}
