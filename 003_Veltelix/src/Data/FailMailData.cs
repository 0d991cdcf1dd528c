/*
 * Base reader for failed action mails, decoding the attacker party from "atc" and the defender
 * party from "def".
 */
using SimpleJson;

namespace Data
{
    public class FailMailData : BaseData
    {
        public FailMailData(JSONNode data) : base(data)
        {
        }

        public BattlePartyData Attacker
        {
            get { return GetCached<BattlePartyData>("atc"); }
        }

        public BattlePartyData Defender
        {
            get { return GetCached<BattlePartyData>("def"); }
        }
    }
}
