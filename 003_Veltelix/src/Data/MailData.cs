/*
 * Common reader for mail list entries: key, group, type, unread flag, time and sender. IsAlliance
 * is fixed at construction and tells alliance messages apart. Type and AllianceType decode the
 * same "tid" integer into two different enums.
 */
using Braredex.Vikings.Server.API;
using SimpleJson;
using System;

namespace Data
{
    public class MailData : BaseData
    {
        public bool IsAlliance { get; private set; }
        public MailData(JSONNode data, bool isAlliance = false) : base(data)
        {
            IsAlliance = isAlliance;
        }

        public string Key
        {
            get { return GetCachedString("mkk"); }
        }

        public MailGroup Group
        {
            get { return (MailGroup) GetCachedInt("gid"); }
        }

        public MailType Type
        {
            get { return (MailType) GetCachedInt("tid"); }
        }

        public MessageType AllianceType
        {
            get
            {
                // Same "tid" value as Type, cast to MessageType for alliance messages.
                return (MessageType)GetCachedInt("tid");
            }
        }

        public bool Unread
        {
            // Reads the JSON node directly instead of the typed cache, so the setter's change is
            // visible here at once.
            get { return GetJsonNode("u").AsBool; }
            set
            {
                JSONNode n = GetJsonNode("u");
                // Mutates the node held in the underlying data in place; anything else sharing
                // that node sees the new flag.
                n.AsBool = value;
            }
        }

        public uint Time
        {
            // Prefers "tm" and falls back to "t" when "tm" is absent, since entries may carry
            // either key.
            get { return GetCachedUInt(Contains("tm") ? "tm" : "t"); }
        }

        public DateTime Date
        {
            get { return Helper.UnixTimeToLocal(Time); }
        }

        public UserData User
        {
            get { return GetCached<UserData>("usr"); }
        }
    }
}
