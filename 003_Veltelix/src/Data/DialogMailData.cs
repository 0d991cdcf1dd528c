/*
 * A dialog mail preview: the message count, which can be overwritten, and the last message object.
 */
using SimpleJson;

namespace Data
{
    public class DialogMailData : MailData
    {
        public DialogMailData(JSONNode data) : base(data)
        {
        }

        public int MessageCount
        {
            get { return GetCachedInt("mc"); }
            // Writes through SetCached so later reads of MessageCount see the new value.
            set { SetCached("mc", value); }
        }

        public MailMessageData Message
        {
            get { return GetCached<MailMessageData>("msg"); }
        }
    }
}
