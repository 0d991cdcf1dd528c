/*
 * Reads a reinforcement mail. Type, group and unread come as raw integers rather than enums. Time
 * is read from "tm". Sender and receiver parties come from "snd" and "rcv", and the direction from
 * "did".
 */
using Braredex.Vikings.Server.API;
using SimpleJson;

namespace Data
{
    public class ReinforceMailData : BaseData
    {
        public ReinforceMailData(JSONNode data) : base(data)
        {
        }

        public string Key
        {
            get { return GetCachedString("mkk"); }
        }

        public int Type
        {
            get { return GetCachedInt("tid"); }
        }

        public int GroupId
        {
            get { return GetCachedInt("gid"); }
        }

        public int Unread
        {
            // An integer, not a bool, unlike MailData.Unread.
            get { return GetCachedInt("u"); }
        }

        public uint Time
        {
            get { return GetCachedUInt("tm"); }
        }

        public ReinforceDirection Direction
        {
            get { return (ReinforceDirection) GetCachedInt("did"); }
        }

        public BattlePartyData Sender
        {
            get { return GetCached<BattlePartyData>("snd"); }
        }

        public BattlePartyData Receiver
        {
            get { return GetCached<BattlePartyData>("rcv"); }
        }
    }
}
