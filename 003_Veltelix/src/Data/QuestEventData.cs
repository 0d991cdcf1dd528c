namespace Data
{
    using Server;
    using System.Collections.Generic;

    using SimpleJson;

    public class QuestEventData
    {
        /// <summary>
        /// Contains the closed or compleated quest ids.
        /// </summary>
        public readonly List<int> QuestIds = new List<int>();

        /// <summary>
        /// Initializes a new instance of the <see cref="T:QuestEventData"/> class.
        /// </summary>
        /// <param name="data">The server data.</param>
        /// <param name="isClosedQuests">Indication whether called for closed quests.</param>
        public QuestEventData(SocketEventData data, bool isClosedQuests = false)
        {
            // Closed quests come from "qsd" and completed ones from "qsc"; a missing array gives
            // an empty list.
            JSONArray array = data.GetArray(isClosedQuests ? "qsd" : "qsc");
            if (array != null)
            {
                foreach (JSONNode obj in array)
                {
                    int id = obj["qid"].AsInt;
                    this.QuestIds.Add(id);
                }
            }
        }
    }
}
