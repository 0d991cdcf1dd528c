/*
 * Builds DialogMailData previews from the "prv" array of an event; a missing array gives an empty
 * list.
 */
using SimpleJson;
using System.Collections.Generic;

namespace Data
{
    public class MailDialogEventData
    {
        public readonly List<DialogMailData> List = new List<DialogMailData>();

        public MailDialogEventData(JSONNode data)
        {
            JSONArray a = data.ContainsKey("prv") ? data["prv"].AsArray : null;
            if (a == null)
                return;
            foreach (JSONNode node in a)
                List.Add(new DialogMailData(node));
        }
    }
}
