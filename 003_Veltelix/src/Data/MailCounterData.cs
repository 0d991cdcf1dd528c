/*
 * Reads per-group mail counters: the total in "t" and unread in "u". MailCounterEventData accepts
 * either an "mlc" array of counters or a single bare counter node, and normalises both into one
 * list. It keeps the raw node so it can be re-serialised.
 */
using Braredex.Vikings.Server.API;
using SimpleJson;
using System.Collections.Generic;

namespace Data
{
    public class MailCounterData : BaseData
    {
        public MailCounterData(JSONNode data) : base(data)
        {
        }

        public MailGroup Group
        {
            get { return (MailGroup) GetCachedInt("gid"); }
        }

        public int Count
        {
            get { return GetCachedInt("t"); }
        }

        public int Unread
        {
            get { return GetCachedInt("u"); }
        }
    }


    public class MailCounterEventData
    {
        /// <summary>
        /// The original event node, kept only so GetData can return it as text.
        /// </summary>
        protected readonly JSONNode _data;
        public readonly List<MailCounterData> List = new List<MailCounterData>();

        public MailCounterEventData(JSONNode data)
        {
            _data = data;
            JSONArray a = data.ContainsKey("mlc") ? data["mlc"].AsArray : null;
            if (a == null)
            {
                // With no "mlc" array, the event node itself is read as one counter, so the list
                // always has at least one entry.
                List.Add(new MailCounterData(data));
                return;
            }
            foreach (JSONNode node in a)
                List.Add(new MailCounterData(node));
        }

        public string GetData()
        {
            // Serialises the whole original node, including any "mlc" array, not just one counter.
            return _data.ToString();
        }
    }
}
