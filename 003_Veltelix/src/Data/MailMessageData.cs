/*
 * One dialog message: its text from "s", its direction from "did", and its Unix time from "tm",
 * converted to local time.
 */
using Braredex.Vikings.Server.API;
using SimpleJson;
using System;

namespace Data
{
    public class MailMessageData : BaseData
    {
        public MailMessageData(JSONNode data) : base(data)
        {
        }

        public string Message
        {
            get { return GetCachedString("s"); }
        }

        public MailDirection Direction
        {
            get { return (MailDirection) GetCachedInt("did"); }
        }

        public uint Time
        {
            get { return GetCachedUInt("tm"); }
        }

        public DateTime Date
        {
            get { return Helper.UnixTimeToLocal(Time); }
        }
    }
}
