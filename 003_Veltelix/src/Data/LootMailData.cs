/*
 * Reads a loot mail: location, attacker party, looted resources, gold, attack count, and whether
 * the march finished.
 */
using SimpleJson;

namespace Data
{
    public class LootMailData : BaseData
    {
        public LootMailData(JSONNode data) : base(data)
        {
        }

        public LocationData Location
        {
            get { return GetCached<LocationData>("lcn"); }
        }

        public BattlePartyData Attacker
        {
            get { return GetCached<BattlePartyData>("atc"); }
        }

        public BattleResourceData Resources
        {
            get { return GetCached<BattleResourceData>("rss"); }
        }

        public int Gold
        {
            get { return GetCachedInt("g"); }
        }

        public int AttacksCount
        {
            get { return GetCachedInt("ac"); }
        }

        public bool MarchCompleted
        {
            // Read from "mc", which here is a boolean flag; other mail types use "mc" as a message
            // count.
            get { return GetCachedBool("mc"); }
        }
    }
}
