/*
 * Parses VIP level definitions from JSON. Each VipLevel reads its id and points and builds a
 * BoostType-keyed map of VipLevelBoostData, one entry per element of its boosts array.
 */
using System.Collections.Generic;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using SimpleJson;

public class VipLevel
{
    public VipLevel(JSONNode data)
    {
        Id = data["id"].AsInt;
        Points = data["points"].AsInt;
        Boosts = new Dictionary<BoostType, VipLevelBoostData>(EnumComparer.BoostType);
        var boostsNode = data["boosts"].AsArray;
        for (var i = 0; i < boostsNode.Count; i++)
        {
            var boost = new VipLevelBoostData(boostsNode[i]);
            // Add throws ArgumentException if two boosts in one level share a BoostType, which
            // aborts construction of that level.
            Boosts.Add(boost.BoostType, boost);
        }
    }

    public int Id { get; private set; }
    public int Points { get; private set; }
    public Dictionary<BoostType, VipLevelBoostData> Boosts { get; set; }
}

public class VipLevelBoostData
{
    public VipLevelBoostData(JSONNode boost)
    {
        Name = boost["name"];
        BoostType = (BoostType)boost["boostType"].AsInt;
        BoostValue = boost["boostValue"].AsFloat;
        SortId = boost["sortId"].AsInt;
    }

    public string Name { get; private set; }
    public BoostType BoostType { get; private set; }
    public float BoostValue { get; private set; }
    public int SortId { get; private set; }
    public bool IsRuneInstantBoost
    {
        // Relies on the numeric order of BoostType: it is true for every value from
        // InstantAutoResearchSpeedup to InstantResearchFieldsFacilitiesSpeedup inclusive.
        // Inserting enum members inside that span changes the result, and the same holds for the
        // jewelry range below.
        get { return BoostType >= BoostType.InstantAutoResearchSpeedup && BoostType <= BoostType.InstantResearchFieldsFacilitiesSpeedup; }
    }
    public bool IsJewelryInstantBoost
    {
        get { return BoostType >= BoostType.ReducedResearchRuneAmountPrice && BoostType <= BoostType.ExpandedResearchLevelRunesContainer; }
    }
}
