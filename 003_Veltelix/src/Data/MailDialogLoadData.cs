/*
 * Loads a dialog's messages from the "msg" array, sorted newest first, along with the dialog key
 * and message count. Without "msg" the list stays empty and the constructor returns before
 * sorting.
 */
using SimpleJson;
using System;
using System.Collections.Generic;

namespace Data
{
    public class MailDialogLoadData : BaseData
    {
        public readonly List<MailMessageData> List = new List<MailMessageData>();

        public MailDialogLoadData(JSONNode data) : base(data)
        {
            JSONArray array = data.ContainsKey("msg") ? data["msg"].AsArray : null;
            if (array == null)
                return;
            foreach (JSONNode node in array)
                List.Add(new MailMessageData(node));

            List.Sort(
                (MailMessageData a, MailMessageData b) =>
                    {
                        // Comparing b to a reverses the order: a message from 12:00 sorts before
                        // one from 11:00. List.Sort is not stable, so messages with the same Date
                        // may land in any order.
                        return DateTime.Compare(b.Date, a.Date);
                    });
        }

        public string Key
        {
            get { return GetCachedString("mkk"); }
        }

        public int Count
        {
            get { return GetCachedInt("mc"); }
        }
    }
}
