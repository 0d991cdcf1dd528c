/// <summary>
/// Provides city screen status captions for construction, upgrades, training, marches and similar
/// ongoing work. Each string property reads Language.listId by a fixed key and casts the value to
/// string anew on every access, with no caching.
/// </summary>
public class XCity_Dialog
{
    /// <summary>
    /// ConstructingBuilding, UpgradingBuilding and DemolishingBuilding use the consecutive keys
    /// id3132 to id3134, while Construction and Improvement read the separate entries id2019 and
    /// id2337.
    /// </summary>
    public string ConstructingBuilding
    {
        get { return (string) Language.listId["id3132"]; }
    }

    public string ConstructingStronghold
    {
        get { return (string) Language.listId["id13258"]; }
    }

    public string Construction
    {
        get { return (string) Language.listId["id2019"]; }
    }

    public string CreatingItem
    {
        get { return (string) Language.listId["id3135"]; }
    }

    public string DemolishingBuilding
    {
        get { return (string) Language.listId["id3134"]; }
    }

    public string FusingGems
    {
        get { return (string) Language.listId["id8257"]; }
    }

    public string GoldAccount
    {
        get { return (string) Language.listId["id1079"]; }
    }

    public string Improvement
    {
        get { return (string) Language.listId["id2337"]; }
    }

    public string MarchIsPerformed
    {
        get { return (string) Language.listId["id2372"]; }
    }

    public string OnslaughtStartsIn
    {
        get { return (string) Language.listId["id6292"]; }
    }

    public string Power
    {
        get { return (string) Language.listId["id1081"]; }
    }

    public string RecoveringWarriors
    {
        get { return (string) Language.listId["id3136"]; }
    }

    public string RecycledResources
    {
        get { return (string) Language.listId["id13257"]; }
    }

    /// <summary>
    /// Training (id2018) and TrainingWarriors (id3138) are different entries, so the two captions
    /// can differ.
    /// </summary>
    public string Training
    {
        get { return (string) Language.listId["id2018"]; }
    }

    public string TrainingWarriors
    {
        get { return (string) Language.listId["id3138"]; }
    }

    public string TroopReturns
    {
        get { return (string) Language.listId["id2371"]; }
    }

    public string UpgradingBuilding
    {
        get { return (string) Language.listId["id3133"]; }
    }

    public string UpgradingResearch
    {
        get { return (string) Language.listId["id3137"]; }
    }

    /// <summary>
    /// UpgradingTypeTroops reads id17348, far from the other captions' keys, and is looked up on
    /// its own like the rest.
    /// </summary>
    public string UpgradingTypeTroops
    {
        get { return (string) Language.listId["id17348"]; }
    }
}
